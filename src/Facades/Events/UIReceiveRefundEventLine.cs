/*
 * Presents one receive-refund line to the UI by passing its properties through to an
 * IReceiveRefundForPurchaseEventLine. Account and job are looked up by id on first read and
 * cached. Amounts are rounded to two decimals as they are written. The owning event writes the
 * amount, foreign amount and gain/loss fields of its first line.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.Accounting;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIReceiveRefundEventLine : UIEntity<IReceiveRefundForPurchaseEventLine>
    {
        /// <summary>
        /// Cached account. AccountName reads this field, so it is empty until Account has been read
        /// or set.
        /// </summary>
        UIAccount _account;
        UIJob _job;

        public UIReceiveRefundEventLine()
        {
        }

        public UIReceiveRefundEventLine(IReceiveRefundForPurchaseEventLine receiveRefundEventLine)
            : base(receiveRefundEventLine)
        {
        }

        [BusinessEntityPropertyMapping("AccountId")]
        public UIAccount Account
        {
            get
            {
                if (_account == null)
                {
                    _account = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.AccountId);
                }

                return _account;
            }
            set
            {
                if (value != null)
                {
                    // The id is written only when it differs. The cached account is replaced
                    // either way.
                    if (BusinessObject.AccountId != value.Id)
                    {
                        _account = value;
                        BusinessObject.AccountId = value.Id;
                    }

                    _account = value;
                }
                else
                {
                    // Clearing stores account id 0 on the business object.
                    _account = null;
                    if (BusinessObject.AccountId != 0)
                    {
                        BusinessObject.AccountId = 0;
                    }
                }
            }
        }

        public string AccountName
        {
            get
            {
                return _account != null ? _account.AccountName : string.Empty;
            }
        }

        public IUIMutableAmount AmountMutable
        {
            // Wraps the business object's amount through BuildUIObject on each access. Amount
            // reads and writes through this wrapper.
            get { return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount); }
        }

        [BusinessEntityPropertyMapping("Amount")]
        [MultiCurrencyAmountMapping("Amount")]
        public decimal Amount
        {
            get
            {
                return this.AmountMutable.Value;
            }
            set
            {
                // Math.Round defaults to banker's rounding (to even), so 2.345 becomes 2.34. The
                // owning event rounds away from zero.
                this.AmountMutable.Value = Math.Round(value, 2);
            }
        }

        [BusinessEntityPropertyMapping("AmountForeign")]
        [MultiCurrencyAmountMapping("AmountForeign")]
        public decimal? AmountForeign
        {
            get
            {
                return BusinessObject.AmountForeign;
            }
            set
            {
                // Rounded the same way; null stays null.
                BusinessObject.AmountForeign = value != null ? (decimal?)Math.Round(value.Value, 2) : null;
            }
        }

        [BusinessEntityPropertyMapping("Description")]
        public string Description
        {
            get { return BusinessObject.Description; }
            set { BusinessObject.Description = value; }
        }

        [BusinessEntityPropertyMapping("PurchaseEventId")]
        public int PurchaseEventId
        {
            get { return BusinessObject.PurchaseEventId; }
            set { BusinessObject.PurchaseEventId = value; }
        }

        [BusinessEntityPropertyMapping("JobId")]
        public UIJob Job
        {
            get
            {
                if (_job == null)
                {
                    // Looked up by JobId on first read and cached. The setter writes a null JobId
                    // when cleared.
                    _job = BuildUIObject<IJobService, IJob, UIJob>(BusinessObject.JobId);
                }

                return _job;
            }
            set
            {
                _job = value;
                if (value != null)
                {
                    BusinessObject.JobId = value.Id;
                }
                else
                {
                    BusinessObject.JobId = null;
                }
            }
        }

        [BusinessEntityPropertyMapping("GainLossAccountId")]
        public int? GainLossAccountId
        {
            // Set by the owning event's gain/loss calculation, together with GainLossAmount.
            get { return BusinessObject.GainLossAccountId; }
            set { BusinessObject.GainLossAccountId = value; }
        }

        [BusinessEntityPropertyMapping("GainLossAmount")]
        public decimal? GainLossAmount
        {
            get { return BusinessObject.GainLossAmount; }
            set { BusinessObject.GainLossAmount = value; }
        }
    }
}
