/*
 * Wraps a sale helper business object for the UI. Scalar fields forward to BusinessObject, while
 * job, line account, event account, card, category and tax code are held as selected UI objects
 * whose setters write their ids down. The id getters derive their value from those selections,
 * returning null or 0 when nothing is chosen, so they reflect the UI choice rather than what
 * BusinessObject holds. EventId maps a stored null to a localized auto-increment label and back.
 * Unlike the receive-payment wrapper, DateOccurred keeps its time of day.
 */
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
    public class UISaleHelperObject : UIObject<ISaleHelperObject>, IUIBusinessEvent
    {
        public UISaleHelperObject(ISaleHelperObject bo)
            : base(bo) { }

        [BusinessEntityPropertyMapping("JobId")]
        public int? JobId
        {
            // Returns null when no job is selected. A JobId written directly reaches
            // BusinessObject, but this getter keeps reporting the Job selection.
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
            // Reads the backing field rather than the LineAccount property. The property is not
            // nullable, so 0 stands for no line account.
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
            get
            {
                if (Card != null)
                    return Card.Id;

                return default(int?);
            }
            set { BusinessObject.CardId = value; }
        }

        [BusinessEntityPropertyMapping("CategoryId")]
        public int? CategoryId
        {
            get
            {
                if (Category != null)
                    return Category.Id;

                return default(int?);
            }
            set { BusinessObject.CategoryId = value; }
        }

        [BusinessEntityPropertyMapping("DateOccurred")]
        public DateTime DateOccurred
        {
            // There is no truncation here, so a time of day on the value is stored and returned
            // unchanged.
            get { return BusinessObject.DateOccurred; }
            set { BusinessObject.DateOccurred = value; }
        }

        [BusinessEntityPropertyMapping("EventAccountId")]
        public int EventAccountId
        {
            // Returns 0 when no account is chosen. EventAccount writes its id to the business
            // object.
            get
            {
                if (EventAccount != null)
                    return EventAccount.Id;
                else
                    return 0;
            }
            set { BusinessObject.EventAccountId = value; }
        }

        [BusinessEntityPropertyMapping("EventAmount")]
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
                // A null or empty stored id reads as the localized auto-increment label.
                if (string.IsNullOrEmpty(BusinessObject.EventId))
                    return Languages.Enum_Transactions_AutoIncrement;
                else
                    return BusinessObject.EventId;
            }
            set
            {
                // The label, compared case-insensitively in the current culture, becomes null, as
                // does an empty string. Saving the displayed placeholder therefore never stores
                // the label text as an id.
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

        public UIAccount EventAccount
        {
            get { return _eventAccount; }
            set
            {
                _eventAccount = value;
                // Writes straight to BusinessObject rather than through EventAccountId. A null
                // account writes 0, so clearing the account also resets the stored id.
                BusinessObject.EventAccountId = value != null ? value.Id : 0;
            }
        }

        private UIAccount _eventAccount;
        private UIAccount _lineAccount;
        private UICard _card;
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
                // Both branches keep the field and BusinessObject in step. With a non-null
                // account, the id is written directly and then again through LineAccountId's
                // setter, which stores the same value.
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
        public UICard Card
        {
            get
            {
                return _card;
            }
            set
            {
                _card = value;
                // A null Card clears CardId on the business object. The same holds for
                // Category and Job below.
                if(value != null)
                    CardId = value.Id;
                else
                    CardId = null;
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
                _category = value;
                // A non-null category goes through CategoryId's setter; null stores a null
                // CategoryId on BusinessObject.
                if (value != null)
                    CategoryId = value.Id;
                else
                    CategoryId = null;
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
                // A new job's id reaches BusinessObject through JobId's setter, and clearing the
                // job stores a null JobId. Because the field is set first, the JobId getter
                // matches right away.
                _job = value;
                if(value != null)
                    JobId = value.Id;
                else
                    JobId = null;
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

                // Clearing the tax code also clears TaxCodeId to null, as with the card, category
                // and job selections.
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
    }
}
