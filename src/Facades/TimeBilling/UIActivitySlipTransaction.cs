/*
 * Wraps an activity slip transaction for the UI: customer id, transaction date and memo pass
 * straight through to the business object. The lines are exposed two ways over the same
 * BusinessObject.Lines sequence. Lines gives the raw business lines, and TransactionLines gives
 * them wrapped in a facade list built on first use.
 */
using VALNEVIK.Huxley.API.Services.TimeBilling;
using VALNEVIK.Huxley.UI.API.Base;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    public class UIActivitySlipTransaction : UIEntity<IActivitySlipTransaction>
    {
        private UIActivitySlipTransactionLineList _transactionLines;
        public UIActivitySlipTransaction(IActivitySlipTransaction slipTransaction)
            : base(slipTransaction)
        {
        }

		/// <summary>
		/// The raw business lines, not wrapped; TransactionLines wraps this same sequence.
		/// </summary>
		public IEnumerable<IActivitySlipTransactionLine> Lines
		{
            get { return BusinessObject.Lines; }
		}

        public UIActivitySlipTransactionLineList TransactionLines 
        {
            get
            {
                // Built once from BusinessObject.Lines on the first read. Later reads return this
                // same list even if the business object's Lines are replaced.
                if (_transactionLines == null)
                {
                    _transactionLines = BuildUIObject<IActivitySlipTransactionLine, UIActivitySlipTransactionLineList>(BusinessObject.Lines);
                }
                return _transactionLines;
            }
        }

        public int? CustomerId
        {
            get { return BusinessObject.CustomerId; }
            set { BusinessObject.CustomerId = value; }
        }

        public System.DateTime? ActivitySlipTransactionDate
        {
            get { return BusinessObject.ActivitySlipTransactionDate; }
            set { BusinessObject.ActivitySlipTransactionDate = value; }
        }

        public string Memo
        {
            get { return BusinessObject.Memo; }
            set { BusinessObject.Memo = value; }
        }
    }
}
