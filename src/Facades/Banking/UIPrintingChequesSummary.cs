/*
 * Wraps one cheque summary for the print-cheques list, passing its number, date, payee, amount,
 * account and printed status to the UI. Checked and ReadOnly are IUICheckable members held on the
 * wrapper itself, not on the business object. The full account and the underlying transfer event
 * are loaded on first access and cached in fields. The event is fetched by Id from the service
 * that matches the summary's cheque type, and each service is requested from the context when it
 * is needed.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Services.Accounting;
    using VALNEVIK.Huxley.API.Services.Core;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.API.Services.PayrollAU;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Utilities;
    using System;

    public class UIPrintingChequesSummary : UIObject<IPrintingChequeSummary>, IUICheckable
    {
        /// <summary>
        /// Cache for Account, filled on the first read.
        /// </summary>
        private UIAccount _account;

        /// <summary>
        /// Cache for BusinessObjectBase. It stays null while the cheque type matches none of the
        /// four handled types.
        /// </summary>
        private IBaseTransferEvent _businessObjectBase;

        public UIPrintingChequesSummary(IPrintingChequeSummary summary)
            : base(summary)
        {
        }

        public int Id
        {
            get
            {
                return this.BusinessObject.Id;
            }
        }

        public string ChequeNumber
        {
            get
            {
                return this.BusinessObject.ChequeNumber;
            }

            set
            {
                this.BusinessObject.ChequeNumber = value;
            }
        }

        public string ChequeNumberPadded
        {
            get
            {
                // Left-pads with spaces to eight characters, e.g. 123 becomes five spaces followed
                // by 123. Numbers of eight or more characters come back unchanged. The setter
                // stores the given text without trimming it.
                return this.BusinessObject.ChequeNumber.PadLeft(8, ' ');
            }

            set
            {
                this.BusinessObject.ChequeNumber = value;
            }
        }

        public DateTime? DateOccurred
        {
            get
            {
                return this.BusinessObject.DateOccurred;
            }
        }

        public string DateOccurredDate
        {
            get
            {
                // Empty text when there is no date, otherwise the short date form of the current
                // culture.
                return (this.DateOccurred == null)
                    ? string.Empty
                    : this.DateOccurred.Value.ToShortDateString();
            }
        }

        public string Payee
        {
            get
            {
                // A null or empty payee is returned as is. Otherwise only the text before the
                // first line feed is shown, so a payee stored as Name, line feed, Street yields
                // Name.
                if (string.IsNullOrEmpty(this.BusinessObject.Payee))
                {
                    return this.BusinessObject.Payee;
                }

                return this.BusinessObject.Payee.Split('\n')[0];
            }
        }

        public IUIAmount Amount
        {
            get
            {
                return new UISummaryAmount(this.Context, null, null, this.BusinessObject.Amount);
            }
        }

        public bool ChequeAlreadyPrinted
        {
            get
            {
                return this.BusinessObject.ChequeAlreadyPrinted;
            }
        }

        public int AccountId
        {
            get
            {
                return this.BusinessObject.AccountId;
            }
        }

        public UIAccount Account
        {
            get
            {
                // Built once from the account service using AccountId, then returned from the
                // cache on later reads.
                return this._account
                       ?? (this._account =
                           this.BuildUIObject<IAccountService, IAccount, UIAccount>(this.AccountId));
            }
        }

        /// <summary>
        /// Selection and read-only state kept only on this wrapper to satisfy IUICheckable. Setting
        /// them does not touch the business object.
        /// </summary>
        public bool Checked { get; set; }
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets get business oject.
        /// </summary>
        public IBaseTransferEvent BusinessObjectBase
        {
            get
            {
                // The lookup runs only while the cache is null, and the four cheque types are
                // tested in turn. A type outside them leaves the cache null, so the next read runs
                // the lookup again.
                if (this._businessObjectBase == null)
                {
                    if (this.BusinessObject.ChequeType == PrintingChequeType.PayBill)
                    {
                        this._businessObjectBase = this.PayBillService.GetItemById(this.Id);
                    }

                    if (this.BusinessObject.ChequeType == PrintingChequeType.Refund)
                    {
                        this._businessObjectBase = this.RefundService.GetItemById(this.Id);
                    }

                    if (this.BusinessObject.ChequeType == PrintingChequeType.CashPayment)
                    {
                        this._businessObjectBase = this.CashPaymentService.GetItemById(this.Id);
                    }

                    if (this.BusinessObject.ChequeType == PrintingChequeType.PayWageCheque)
                    {
                        this._businessObjectBase = this.EmployeePaymentEventService.GetItemById(this.Id);
                    }
                }

                return this._businessObjectBase;
            }
        }

        /// <summary>
        /// Each read asks the context for the service instead of keeping it. The four service
        /// properties are used only inside BusinessObjectBase.
        /// </summary>
        private IIntPayBillEventService PayBillService
        {
            get
            {
                return this.Context.CreateService<IIntPayBillEventService>();
            }
        }
        
        private IPayRefundEventService RefundService
        {
            get
            {
                return this.Context.CreateService<IPayRefundEventService>();
            }
        }

        private IIntCashPaymentEventService CashPaymentService
        {
            get
            {
                return this.Context.CreateService<IIntCashPaymentEventService>();
            }
        }

        private IIntEmployeePaymentEventService EmployeePaymentEventService
        {
            get
            {
                return this.Context.CreateService<IIntEmployeePaymentEventService>();
            }
        }
    }
}
