/*
 * Wraps a spend-money helper business object for the UI. Unlike the other banking wrappers, the
 * card, category and event account ids are read back from BusinessObject itself. The Card
 * selection is rebuilt lazily from the stored CardId when none is cached, so an object that
 * already carries a card id shows it without the UI assigning one. The Card and Category setters
 * skip the write when the new value equals the current one, and Text01 trims text before storing
 * it. EventId keeps the same mapping between a null id and the localized auto-increment label.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Entities;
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
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UISpendMoneyHelperObject : UIObject<ISpendMoneyHelperObject>, IUIBusinessEvent
    {
        public UISpendMoneyHelperObject(ISpendMoneyHelperObject bo)
            : base(bo) { }

        [BusinessEntityPropertyMapping("JobId")]
        public int? JobId
        {
            get
            {
                if (Job != null)
                    return Job.Id;

                return default(int?);
            }
            set { BusinessObject.JobId = value; }
        }

        [BusinessEntityPropertyMapping("LineAccountId")]
        public int LineAccountId 
        {
            get
            {
                if (_lineAccount != null)
                    return _lineAccount.Id;
                else
                    return 0;
            }
            set { BusinessObject.LineAccountId = value; }
        }


        [BusinessEntityPropertyMapping("CardId")]
        public int? CardId
        {
            // Read-only and taken from BusinessObject, so in this class it changes through the
            // Card setter. The Card getter depends on it to rebuild a lookup.
            get
            {
                return BusinessObject.CardId;
            }
        }

        /// <summary>
        /// Has no mapping attribute and no setter. In this class the value changes through the
        /// Category setter.
        /// </summary>
        public int? CategoryId { get { return BusinessObject.CategoryId; } }

        [BusinessEntityPropertyMapping("DateOccurred")]
        public DateTime DateOccurred
        {
            get { return BusinessObject.DateOccurred.Date; }
            set { BusinessObject.DateOccurred = value.Date; }
        }

        [BusinessEntityPropertyMapping("EventAccountId")]
        public int EventAccountId
        {
            get
            {
                // Returns 0 when no business object is attached, where the member access below
                // would otherwise throw.
                if (BusinessObject == null)
                    return 0;

                return BusinessObject.EventAccountId;
            }
            set { BusinessObject.EventAccountId = value; }
        }

        [BusinessEntityPropertyMapping("EventAmount")]
        [SecondaryValidationPropertyMapping("EventId")]
        public decimal EventAmount
        {
            get { return BusinessObject.EventAmount; }
            set { BusinessObject.EventAmount = value; }
        }
        
        [BusinessEntityPropertyMapping("EventId")]
        public string EventId
        {
            get
            {
                if (string.IsNullOrEmpty(BusinessObject.EventId))
                    return Languages.Enum_Transactions_AutoIncrement;
                else
                    return BusinessObject.EventId;
            }
            set
            {
                // The auto-increment label, matched case-insensitively in the current culture, is
                // stored as null, and so is an empty value, so the placeholder text is never saved
                // as an id.
                if (string.IsNullOrEmpty(value) || string.Compare(Languages.Enum_Transactions_AutoIncrement, value, StringComparison.CurrentCultureIgnoreCase) == 0)
                    BusinessObject.EventId = null;
                else
                    BusinessObject.EventId = value;
            }
        }

        [BusinessEntityPropertyMapping("Memo")]
        public string Memo
        {
            get { return BusinessObject.Memo; }
            set { BusinessObject.Memo = value; }
        }

        private UIAccount _lineAccount;
        private UICardLookup _card;
        private UICategoryLookup _category;
        private UIJob _job;
        private UITaxCode _taxCode;

        [BusinessEntityPropertyMapping("LineAccountId")]
        public UIAccount LineAccount
        {
            get
            {
                return _lineAccount;
            }
            set
            {
                // With a non-null account, the id is written directly and again through
                // LineAccountId's setter, which stores the same value. Null writes 0.
                _lineAccount = value;
                if (value != null)
                {
                    BusinessObject.LineAccountId = value.Id;
                    LineAccountId = value.Id;
                }
                else
                {
                    BusinessObject.LineAccountId = 0;
                }
            }
        }

        [BusinessEntityPropertyMapping("CardId")]
        public UICardLookup Card
        {
            get
            {
                // The lookup is built from the stored CardId the first time Card is read with
                // nothing cached, and a null CardId leaves it null. Once a card is cached, later
                // changes to BusinessObject.CardId made outside this setter are not reflected
                // here.
                if (_card == null)
                {
                    if (CardId.HasValue)
                        _card = BuildLookup<UICardLookup, ICardLookup>(CardId);
                }
                return _card;
            }
            set
            {
                // Uses the != operator, so assigning the current card again writes nothing. A new
                // card stores its id and null stores null, after which CardId reads the same.
                if (_card != value)
                {
                    _card = value;
                    if (value != null)
                        BusinessObject.CardId = value.Id;
                    else
                        BusinessObject.CardId = null;
                }
            }
        }

        [BusinessEntityPropertyMapping("CategoryId")]
        public UICategoryLookup Category
        {
            get
            {
                return _category;
            }
            set
            {
                // Uses the same guard as Card, so an unchanged assignment skips the write to
                // BusinessObject.CategoryId.
                if (_category != value)
                {
                    _category = value;
                    if (value == null)
                        BusinessObject.CategoryId = null;
                    else
                        BusinessObject.CategoryId = value.Id;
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
                // Unlike Card and Category, there is no equality check, so every assignment
                // writes. A job goes through JobId's setter, while null is written straight to
                // BusinessObject.
                _job = value;
                // Clearing the job also clears JobId.
                if (value != null)
                    JobId = value.Id;
                else
                    BusinessObject.JobId = null;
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
                // Each assignment writes TaxCodeId, null included, with no equality check.
                _taxCode = value;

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

        public string Text01
        {
            get
            {
                return BusinessObject.Text01;
            }
            set
            {
                // The check compares the raw value, so a padded "  Rent " differs from a stored
                // "Rent" and is written again after trimming to "Rent". A whitespace-only value
                // trims to an empty string, while null or empty is stored as given.
                if (value != BusinessObject.Text01)
                {
                    if (!string.IsNullOrEmpty(value))
                        BusinessObject.Text01 = value.Trim();
                    else
                        BusinessObject.Text01 = value;
                }
            }
        }
    }
}
