/*
 * Adapts a pay-bill business object for UI binding. Date, amount and memo pass straight through to
 * BusinessObject. The account, card and category are held as UI objects whose setters push their
 * ids down through the id properties. The id getters read back from those held objects rather than
 * from the business object, so a selection made here drives what the ids report. EventId shows an
 * empty stored id as a localized auto-increment label and maps that label back to null when
 * written.
 */
using System;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.ErrorInspection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    /// <summary>
    /// Facade over the IPayBillHelperObject passed to the constructor, which the UIObject base
    /// exposes as BusinessObject and which receives the values written here.
    /// </summary>
    public class UIPayBillHelperObject : UIObject<IPayBillHelperObject>, IUIBusinessEvent
    {
        #region Private Fields

        /// <summary>
        /// Cached UI selections. The matching id getters read from these, so those ids report null
        /// or 0 until a setter assigns an object.
        /// </summary>
        private UIAccount _eventAccount;
        private UICard _card;
        private UICategoryLookup _category;
        private UITaxCode _taxCode;

        #endregion

        #region Constructor

        public UIPayBillHelperObject(IPayBillHelperObject bo) : base(bo)
        {
        }

        #endregion

        #region
        [BusinessEntityPropertyMapping("CardId")]
        public int? CardId
        {
            get
            {
                // Reading follows Card, not the business object. For example, after CardId = 5
                // with no Card selected, this getter still returns null while
                // BusinessObject.CardId holds 5.
                if (Card!=null)
                    return Card.Id;
                else return null;
            }
            set
            {
                // Writes only the business object and looks up no card, so the getter keeps
                // reflecting whatever Card holds.
                BusinessObject.CardId = value;
            }
        }

        [BusinessEntityPropertyMapping("CategoryId")]
        public int? CategoryId
        {
            get
            {
                // Same pattern as CardId: the value comes from the selected Category, and null
                // means none is chosen.
                if (Category!=null)
                    return Category.Id;
                else return null;
            }
            set
            {
                BusinessObject.CategoryId = value;
            }
        }

        [BusinessEntityPropertyMapping("DateOccurred")]
        public DateTime DateOccurred
        {
            get
            {
                return BusinessObject.DateOccurred;
            }
            set
            {
                BusinessObject.DateOccurred = value;
            }
        }

        [BusinessEntityPropertyMapping("EventAccountId")]
        public Int32 EventAccountId
        {
            // Returns 0 when no account is selected. The value comes from EventAccount, which
            // writes a selected account through to the business object.
            get
            {
                // EventAccount calls the setter below only for a non-null account, so 0 is what an
                // unselected account reads as.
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
                // Example: a stored EventId of null or "" reads as the localized auto-increment
                // label, while any other stored value is returned unchanged.
                return string.IsNullOrEmpty(BusinessObject.EventId) ? Languages.Enum_Transactions_AutoIncrement : BusinessObject.EventId;
            }
            set
            {
               
                // The label is compared case-insensitively under the current culture. Typing it
                // back in any casing, or clearing the field, stores null, which the getter again
                // shows as the label, so the round trip is stable.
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
                // Setting null clears CardId on the business object too.
                if (value != null)
                {
                    // Goes through the CardId setter, which is where BusinessObject.CardId is
                    // actually written.
                    CardId = value.Id;
                }
                else
                {
                    CardId = null;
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
                _category = value;
                // Setting null clears CategoryId on the business object too.
                if (value != null)
                {
                    // Goes through the CategoryId setter, so the business object and this cached
                    // selection change together.
                    CategoryId = value.Id;
                }
                else
                {
                    CategoryId = null;
                }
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


        #endregion
    }
}
