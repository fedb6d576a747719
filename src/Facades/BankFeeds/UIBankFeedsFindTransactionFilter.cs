/*
 * Keeps the UI state of a find-transaction search for bank feeds and turns it into a DTO for the
 * query. UpdateFilter seeds a window around a known amount and date, and ConvertToDTO copies the
 * current bounds, card, account and credit flag out. Each public setter raises a change notice
 * only when the value differs. UpdateFilter raises the suppression flag while it writes and then
 * raises a single notice at the end.
 */
using System;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.BankFeeds
{
    public class UIBankFeedsFindTransactionFilter : UIObject<IUIBankFeedsFindTransactionFilter>
    {
        private decimal? _fromAmount;
        
        private decimal? _toAmount;
        
        private DateTime? _fromDate;

        private DateTime? _toDate;

        private bool _isCredit;
        
        public UIBankFeedsFindTransactionFilter()
        {    

        }

        public int? AccountId
        {
            get;
            private set;
        }

        /// <summary>
        /// Public backing store that Card wraps; assigning _card directly changes the card without
        /// raising a Card change notice.
        /// </summary>
        public UICard _card
        {
            get;

            set;
        }

        public UICard Card 
        {
            get
            {
                return this._card;
            }
            set
            {
                if (this._card != value)
                {
                    this._card = value;
                    InvokeUIPropertyChanged("Card");
                }
            }
        }

        /// <summary>
        /// Records the amount UpdateFilter was last seeded with, kept apart from the editable
        /// FromAmount and ToAmount range.
        /// </summary>
        private decimal? InitialAmount 
        {
            get;
            set;
        }

        public decimal? FromAmount
        {
            get
            {
                return this._fromAmount;
            }
            set
            {
                if (this._fromAmount != value)
                {
                    this._fromAmount = value;
                    InvokeUIPropertyChanged("FromAmount");
                }
            }
        }

        public decimal? ToAmount 
        {
            get
            {
                return this._toAmount;
            }
            set
            {
                if (this._toAmount != value)
                {
                    this._toAmount = value;
                    InvokeUIPropertyChanged("ToAmount");
                }
            }
        
        }

        private DateTime? InitialDate 
        {
            get;
            set;
        }

        public DateTime? FromDate 
        {
            get
            {
                return this._fromDate;
            }
            set
            {
                if (this._fromDate != value)
                {
                    this._fromDate = value;
                    InvokeUIPropertyChanged("FromDate");
                }
            }
        }

        public DateTime? ToDate
        {
            get
            {
                return this._toDate;
            }
            set
            {
                if (this._toDate != value)
                {
                    this._toDate = value;
                    InvokeUIPropertyChanged("ToDate");
                }
            }
        }

        public bool IsCredit
        {
            get
            {
                return this._isCredit;
            }
            set
            {
                if (this._isCredit != value)
                {
                    this._isCredit = value;
                    InvokeUIPropertyChanged("IsCredit");
                }
            }
        }

        /// <summary>
        /// This is the only place AccountId is set, since its setter is private, so a filter never
        /// passed through here sends a null AccountId.
        /// </summary>
        public virtual void UpdateFilter(  int? accountId
                                         , UICard card
                                         , decimal initialAmount
                                         , DateTime initialDate
                                         , bool isCredit)
        {
            // The suppression flag is raised while the fields are written and lowered before the
            // single ToDate notice. Without this, Card, FromAmount, ToAmount, FromDate, ToDate and
            // IsCredit could each announce a change mid-update.
            this.SuppressUIPropertyChanged = true;

            this.AccountId = accountId;

            this.Card = card;

            this.InitialAmount = initialAmount;
          
            // Example: an initial amount of 42.50 gives a range of 42.40 to 42.60.
            this.FromAmount = initialAmount - 0.10M;
            
            this.ToAmount = initialAmount + 0.10M;

            this.InitialDate = initialDate;
            
            // Example: a date on day 10 of a month gives day 5 to day 15, keeping the time of day.
            // AddDays rolls across month and year ends.
            this.FromDate = initialDate.AddDays(-5);
            
            this.ToDate = initialDate.AddDays(5);

            this.IsCredit = isCredit;

            this.SuppressUIPropertyChanged = false;

            // Only ToDate is announced once suppression lifts, so a listener must react to ToDate
            // to pick up the whole refresh. Notices for the other properties are not raised again
            // here.
            this.InvokeUIPropertyChanged("ToDate");
        }

        /// <summary>
        /// A null Card maps to a null CardId, and the other values are copied as they stand. A
        /// filter that was never seeded therefore sends null bounds and IsCredit false.
        /// </summary>
        public IBankFeedsFindTransactionFilter ConvertToDTO()
        {
            return new BankFeedsFindTransactionFilterDTO
            {
                AccountId = this.AccountId,
                CardId = this.Card == null ? null : (int?)(this.Card.Id),
                FromAmount = this.FromAmount,
                ToAmount = this.ToAmount,
                FromDate = this.FromDate,
                ToDate = this.ToDate,
                IsCredit = this.IsCredit
            };
        }
    }
}
