/*
 * Wraps a receive-payment helper business object for the UI, exposing its fields as bindable
 * properties tagged with the business property each maps to. Scalar values pass straight through
 * to BusinessObject. Card, category and event account are held as selected UI objects whose
 * setters push their ids down, and the id getters read back from those selections rather than from
 * BusinessObject. EventId swaps between a stored null and a localized auto-increment label, and
 * DateOccurred is kept to its date part in both directions.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Resources;
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIReceivePaymentHelperObject : UIObject<IReceivePaymentHelperObject>, IUIBusinessEvent
    {
        public UIReceivePaymentHelperObject(IReceivePaymentHelperObject bo)
            : base(bo) { }

        [BusinessEntityPropertyMapping("CardId")]
        public int? CardId
        {
            // The id comes from the Card selection, not from BusinessObject.CardId, so after
            // CardId is set directly this getter still reports the selected card's id, or null
            // when none is selected.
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
            // Both accessors drop the time of day, so a value at 16:45 is stored and returned as
            // midnight of the same day.
            get { return BusinessObject.DateOccurred.Date; }
            set { BusinessObject.DateOccurred = value.Date; }
        }

        [BusinessEntityPropertyMapping("EventAccountId")]
        public int EventAccountId
        {
            // The property is not nullable, so 0 stands for no account selected.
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
            // A null or empty stored id is shown as the localized auto-increment label instead of
            // a blank field.
            get
            {
                if (string.IsNullOrEmpty(BusinessObject.EventId))
                    return Languages.Enum_Transactions_AutoIncrement;
                else
                    return BusinessObject.EventId;
            }
            set
            {
                // This reverses the getter. The label, matched case-insensitively in the current
                // culture, is stored as null, and so is an empty value. An unedited field
                // therefore round-trips to a null EventId instead of saving the label text as an
                // id.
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

        /// <summary>
        /// A selected account is written through EventAccountId to the business object.
        /// </summary>
        public UIAccount EventAccount
        {
            get { return _eventAccount; }
            set
            {
                _eventAccount = value;
                if (value != null)
                    EventAccountId = value.Id;
            }
        }

        private UIAccount _eventAccount;
        private UICard _card;
        private UICategoryLookup _category;
        private UITaxCode _taxCode;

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
                // A null selection clears CardId on the business object.
                if (value != null)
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
                // The field is assigned before CategoryId's setter runs, and that setter is what
                // updates BusinessObject, so CategoryId's getter already reflects the new choice.
                _category = value;
                if (value != null)
                    CategoryId = value.Id;
                else
                    CategoryId = null;
            }
        }
        
        [BusinessEntityPropertyMapping("TaxTransaction")]
        public UITaxCode TaxCode
        {
            get
            {
                return _taxCode;
            }
            set
            {
                _taxCode = value;
            }
        }
    }
}
