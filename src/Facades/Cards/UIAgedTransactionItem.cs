/*
 * Wraps one aged transaction for display. It passes identifiers and dates straight through and
 * converts each of the four period amounts through a summary amount built from the transaction's
 * currency code and rate. It also counts whole days from the client's today to the due date.
 * Members read BusinessObject without a null check, so the item needs a non-null transaction.
 */
using System;
using VALNEVIK.Huxley.API.Presentation.PresentationEntities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Decorators.Application.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Mapping.Application.Cards;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UIAgedTransactionItem : UIObject<IAgedTransactionItem>
    {
        public UIAgedTransactionItem(IAgedTransactionItem item)
            : base(item)
        {

        }

        public int RecordId
        {
            get { return BusinessObject.RecordId; }
        }

        public string Number
        {
            get { return BusinessObject.Number; }
        }

        public DateTime Date
        {
            get { return BusinessObject.DateOccurred; }
        }
	
        /// <summary>
        /// The currency code resolves to a lookup id only when a context exists, a code is set and
        /// the lookup is found; otherwise the id stays null. A null foreign value counts as 0, and
        /// a new UISummaryAmount is built on every call.
        /// </summary>
        private IUIAmount GetAmount(decimal localValue, decimal? foreignValue)
        {
	        int? currencyId = null;
			
	        if (Context != null && BusinessObject.CurrencyCode != null)
	        {
				ICurrencyLookup lookup = ModelUtils.GetCurrencyLookupByCode(Context, BusinessObject.CurrencyCode);
				
				if (lookup != null)
				{
					currencyId = lookup.Id;
				}
	        }
			
	        return new UISummaryAmount(Context, currencyId, BusinessObject.CurrencyRate, localValue, foreignValue.GetValueOrDefault());
        }
		
        public decimal Period1Value
        {
            get
            {
				return GetAmount(BusinessObject.Period1, BusinessObject.Period1Foreign).Value;
            }
        }

        public decimal Period2Value
        {
            get
            {
				return GetAmount(BusinessObject.Period2, BusinessObject.Period2Foreign).Value;
            }
        }

        public decimal Period3Value
        {
            get
            {
				return GetAmount(BusinessObject.Period3, BusinessObject.Period3Foreign).Value;
            }
        }

        public decimal Period4Value
        {
            get
            {
				return GetAmount(BusinessObject.Period4, BusinessObject.Period4Foreign).Value;
            }
        }

        public DateTime? DueDate
        {
            get { return BusinessObject.DueDate; }
        }

        /// <summary>
        /// Only the date parts are subtracted, so the time of day cannot shift the count. Example:
        /// due on the 10th while today is the 12th gives -2, which means overdue. No due date gives
        /// null.
        /// </summary>
        public int? DaysUntilDue
        {
            get
            {
                if (!BusinessObject.DueDate.HasValue)
                {
                    return null;
                }
                return (BusinessObject.DueDate.Value.Date - DateUtility.TodayForClient().Date).Days;
            }
        }

        public bool IsOpenStatus
        {
            get
            {
                // A zero balance still counts as open; only a negative balance does not.
                return BusinessObject.BalanceDue >= 0.00m;
            }
        }

    }
}
