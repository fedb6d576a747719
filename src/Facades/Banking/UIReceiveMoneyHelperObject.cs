/*
 * Adapts a receive-money business object for UI binding. Scalar values pass through to
 * BusinessObject, with DateOccurred reduced to its date part in both directions. Account and job
 * selections are held as UI objects whose setters push ids down, and JobId, LineAccountId and
 * EventAccountId read back from those objects. Card and category work the other way round:
 * read-only id properties read the business object, and the Card and Category getters build and
 * cache lookup objects from those ids through BuildLookup the first time they are read. EventId
 * shows an empty stored id as a localized auto-increment label and maps it back to null.
 */
using System;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIReceiveMoneyHelperObject : UIObject<IReceiveMoneyHelperObject>, IUIBusinessEvent
    {
        #region Private Fields

        /// <summary>
        /// Cached UI selections. For card and category, null means no lookup has been built yet,
        /// and the getters rebuild it from the stored ids on demand.
        /// </summary>
        private UIAccount _eventAccount;
        private UIAccount _lineAccount;
        private UICardLookup _card;
        private UICategoryLookup _category;
        private UIJob _job;
        private UITaxCode _taxCode;

        #endregion

        #region Constructor

        public UIReceiveMoneyHelperObject(IReceiveMoneyHelperObject bo) : base(bo)
        {
        }

        #endregion

        #region

        [BusinessEntityPropertyMapping("JobId")]
        public Int32? JobId
        {
            get
            {
                // Reads the selected Job, so a JobId written directly with no Job assigned still
                // reads back as null.
                if (Job != null)
                    return Job.Id;
                else return null;
            }
            set
            {
                BusinessObject.JobId = value;
            }
        }


        [BusinessEntityPropertyMapping("LineAccountId")]
        public Int32 LineAccountId
        {
            get
            {
                // 0 stands for no line account. The value follows the cached LineAccount, not the
                // business object.
                if (_lineAccount != null)
                    return _lineAccount.Id;
                else
                    return 0;
            }
            set
            {
                BusinessObject.LineAccountId = value;
            }
        }

        public Int32? CardId
        {
            get
            {
                // Read-only. The id comes straight from the business object and is what the Card
                // getter uses to build its lookup.
                if (BusinessObject.CardId != null)
                    return (int)BusinessObject.CardId;

                return null;
            }
        }

        public Int32? CategoryId
        {
            get
            {
                // Read-only source id for the Category getter's lookup, taken from the business
                // object.
                if (BusinessObject.CategoryId != null)
                    return (int)BusinessObject.CategoryId;

                return null;
            }
        }

        [BusinessEntityPropertyMapping("DateOccurred")]
        public DateTime DateOccurred
        {
            get
            {
                // Time of day is dropped on both read and write, so a value at any hour is stored
                // and shown as midnight of that day.
                return BusinessObject.DateOccurred.Date;
            }
            set
            {
                BusinessObject.DateOccurred = value.Date;
            }
        }

        [BusinessEntityPropertyMapping("EventAccountId")]
        public Int32 EventAccountId
        {
            get
            {
                // Returns 0 when no account is selected; EventAccount writes a selected account
                // through to the business object.
                if (EventAccount != null)
                    return EventAccount.Id;
                else
                    return 0;
            }
            set
            {
                BusinessObject.EventAccountId = value;
            }
        }

    
      

        [BusinessEntityPropertyMapping("EventAmount")]
        public Decimal EventAmount
        {
            get
            {
                return BusinessObject.EventAmount;
            }
            set
            {
                BusinessObject.EventAmount = value;
            }
        }

        [BusinessEntityPropertyMapping("EventId")]
        public String EventId
        {
            get
            {
                // An empty stored id shows as the localized label, and anything else is returned
                // unchanged.
                return string.IsNullOrEmpty(BusinessObject.EventId) ? Languages.Enum_Transactions_AutoIncrement : BusinessObject.EventId;
            }
            set
            {
               
                // Compared case-insensitively under the current culture. Both empty input and the
                // label store null.
                if (string.IsNullOrEmpty(value) || string.Equals(Languages.Enum_Transactions_AutoIncrement, value, StringComparison.CurrentCultureIgnoreCase))
               
            {
                    BusinessObject.EventId = null;
                }
                else
                {
                    BusinessObject.EventId = value;
                }
            }
        }

        [BusinessEntityPropertyMapping("Memo")]
        public String Memo
        {
            get
            {
                return BusinessObject.Memo;
            }
            set
            {
                BusinessObject.Memo = value;
            }
        }
    
        public UIAccount EventAccount
        {
            get { return _eventAccount; }
            // A selected account is written through EventAccountId to the business object.
            set
            {
                _eventAccount = value;
                if (value != null)
                {
                    EventAccountId = value.Id;
                }
            }
        }

        [BusinessEntityPropertyMapping("LineAccountId")]
        public UIAccount LineAccount
        {
            get { return _lineAccount; }
            set
            {
                _lineAccount = value;
                if (value != null)
                {
                    // A selected account's Id goes to the business object's LineAccountId, and a
                    // cleared selection writes 0, matching the 0-for-none reading of
                    // LineAccountId.
                    BusinessObject.LineAccountId = value.Id;
                    LineAccountId = value.Id;
                }
                else
                    BusinessObject.LineAccountId = 0;
            }
        }
 
        [BusinessEntityPropertyMapping("CardId")]
        public UICardLookup Card
        {
            get
            {
                
                // Lazy load: with no cached lookup and a stored CardId of, for example, 7, the
                // first read calls BuildLookup for id 7 and caches the result, and later reads
                // return the cache. With no stored id the getter returns null and tries again on
                // the next read.
                if (_card == null)
                {
                    if (CardId.HasValue)
                    {
                        _card = BuildLookup<UICardLookup, ICardLookup>(CardId);
                    }
                }
                return _card;

            }
            set
            {
                // Skips the write when the same lookup is assigned again. Otherwise the new
                // lookup's Id, or null, replaces BusinessObject.CardId.
                if (_card != value)
                {
                    _card = value;
                    if (value != null)
                    {
                        BusinessObject.CardId = value.Id;
                    }
                    else
                    {
                        BusinessObject.CardId = null;
                    }
                }
            }
        }

        [BusinessEntityPropertyMapping("CategoryId")]
        public UICategoryLookup Category
        {
            get
            {
                // Same lazy pattern as Card: built from the stored CategoryId on first read, then
                // cached.
                if (_category == null)
                {
                    if (CategoryId.HasValue)
                    {
                        _category = BuildLookup<UICategoryLookup, ICategoryLookup>(CategoryId);
                    }
                }
                return _category;

            }
            set
            {
                // Reassigning the cached category does nothing. A new value writes its Id to
                // CategoryId, and null clears it.
                if (_category != value)
                {
                    _category = value;
                    if (value != null)
                    {
                        BusinessObject.CategoryId = value.Id;
                    }
                    else
                    {
                        BusinessObject.CategoryId = null;
                    }
                }
            }
        }

            


        [BusinessEntityPropertyMapping("JobId")]
        public UIJob Job
        {
            get
            {
                return _job;
            }
            set
            {
                _job = value;
                // A null job clears JobId on the business object too.
                if (value != null)
                {
                    // Goes through the JobId setter, which stores the id on the business object.
                    JobId = value.Id;
                }
                else
                {
                    JobId = null;
                }
            }
        }

        [BusinessEntityPropertyMapping("TaxCodeId")]
        public UITaxCode TaxCode
        {
            get
            {
                return _taxCode;
            }
            set
            {
                _taxCode = value;
                // Stores the tax code's Id on the business object, or null when the selection is
                // cleared.
                if (value != null)
                {
                    BusinessObject.TaxCodeId = value.Id;
                }
                else
                {
                    BusinessObject.TaxCodeId = null;
                }
            }
        }

        #endregion
    }
}
