/*
 * Presents one electronic payment summary as a row for the UI. It reads the identifier, date, card
 * name and card id straight from the wrapped business object, and its check state writes through
 * to that object's Checked flag. A line object can be attached through LinkedLine, and while one
 * is attached Amount reports that line's amount instead of the summary's own. Payment types are
 * turned into localized text.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Services.Core;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Presentation.API;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Model.Facades.Events;
    using VALNEVIK.Huxley.UI.Model.Facades.PayrollAU;
    using VALNEVIK.Huxley.UI.Resources;
    using VALNEVIK.Huxley.Utilities;
    using System;

    public class UIPrepareElectronicPaymentSummary : UIObject<IPrepareElectronicPaymentSummary>
    {
        /// <summary>
        /// Null until LinkedLine is set, and Amount tests it to decide which amount to show.
        /// </summary>
        private UICashPaymentEventElectronicPaymentLine _linkedLine;

        public UIPrepareElectronicPaymentSummary(IPrepareElectronicPaymentSummary businessObject)
            : base(businessObject)
        {
        }

        public string EventId
        {
            get
            {
                return this.BusinessObject.EventIdentifier;
            }
        }

        public DateTime DateOccurred
        {
            get
            {
                return this.BusinessObject.Date;
            }
        }

        public string Name
        {
            get
            {
                return this.BusinessObject.CardName;
            }
        }

        /// <summary>
        /// A localized label for the payment type. GetPaymentType gives the mapping, and unlisted
        /// types give an empty string.
        /// </summary>
        public string PaymentTypeText
        {
            get
            {
                return GetPaymentType(this.BusinessObject.ElectronicPaymentType);
            }
        }

        public decimal Amount
        {
            get
            {
                // With no linked line the summary's stored amount is shown. Once a line is
                // attached, the Value of that line's amount is read on every get, so the current
                // line amount is reported.
                return this._linkedLine == null ? this.BusinessObject.Amount : this._linkedLine.BusinessObject.Amount.Value;
            }
        }

        /// <summary>
        /// Reads and writes the business object's Checked flag directly, so the selection lives on
        /// the wrapped summary rather than in this wrapper.
        /// </summary>
        public bool RemittanceCheckState
        {
            get
            {
                return this.BusinessObject.Checked;
            }

            set
            {
                this.BusinessObject.Checked = value;
            }
        }

        public UICashPaymentEventElectronicPaymentLine LinkedLine
        {
            get
            {
                return this._linkedLine;
            }

            set
            {
                // Plain assignment that raises no property change, even though it alters what
                // Amount returns.
                this._linkedLine = value;
            }
        }

        public int CardId
        {
            get
            {
                return this.BusinessObject.CardId;
            }
        }

        /// <summary>
        /// Maps four payment types to Languages entries, e.g. SupplierPayment gives the PayBills
        /// text and PaySuperannuation gives the PayLiabilities text. Any other value yields an
        /// empty string rather than an error.
        /// </summary>
        private static string GetPaymentType(ElectronicPaymentTypes paymentType)
        {
            string paymentTyeString;
            switch (paymentType)
            {
                case ElectronicPaymentTypes.SpendMoney:
                    paymentTyeString = string.Format(Languages.Enum_UIViewType_SpendMoney);
                    break;

                case ElectronicPaymentTypes.SupplierPayment:
                    paymentTyeString = string.Format(Languages.Enum_UIViewType_PayBills);
                    break;

                case ElectronicPaymentTypes.PaySuperannuation:
                    paymentTyeString = string.Format(Languages.Enum_UIViewType_PayLiabilities);
                    break;

                case ElectronicPaymentTypes.WagePayment:
                    paymentTyeString = string.Format(Languages.Enum_UIViewType_PayEmployees);
                    break;

                default:
                    paymentTyeString = string.Empty;
                    break;
            }

            return paymentTyeString;
        }
    }
}
