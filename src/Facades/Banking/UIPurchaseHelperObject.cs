/*
 * Adapts a purchase business object for UI binding. Date, amount and memo pass straight through to
 * BusinessObject. Account, card, category, job and tax code are kept as UI objects whose setters
 * write their ids directly onto the business object. There are no separate id properties, so the
 * business object alone holds the ids while the fields only remember the chosen objects. EventId
 * is exposed over PaymentEventId and turns an empty id into a localized auto-increment label and
 * back.
 */
using System;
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
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    /// <summary>
    /// Facade over IPurchaseHelperObject. Its cached fields are never loaded from the business
    /// object, so they read null until a setter assigns them.
    /// </summary>
    public class UIPurchaseHelperObject : UIObject<IPurchaseHelperObject>, IUIBusinessEvent
    {
        #region Private Fields

        /// <summary>
        /// Hold the last UI objects assigned through the properties below, for binding back to the
        /// view.
        /// </summary>
        private UIAccount _eventAccount;
        private UIAccount _lineAccount;
        private UICard _card;
        private UICategoryLookup _category;
        private UIJob _job;
        private UITaxCode _taxCode;

        #endregion

        #region Constructor

        public UIPurchaseHelperObject(IPurchaseHelperObject bo) : base(bo)
        {
        }

        #endregion

        #region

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

        [BusinessEntityPropertyMapping("PaymentEventId")]
        public String EventId
        {
            get
            {
                // Example: a PaymentEventId of null or "" reads as the auto-increment label, and
                // any other value is returned as stored.
                return string.IsNullOrEmpty(BusinessObject.PaymentEventId) ? Languages.Enum_Transactions_AutoIncrement : BusinessObject.PaymentEventId;
            }
            set
            {

                // Empty text, or the label in any casing under the current culture, is stored as
                // null, so reading it back yields the label again.
                if (string.IsNullOrEmpty(value) || string.Equals(Languages.Enum_Transactions_AutoIncrement, value, StringComparison.CurrentCultureIgnoreCase))

                {
                    BusinessObject.PaymentEventId = null;
                }
                else
                {
                    BusinessObject.PaymentEventId = value;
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
            set
            {
                _eventAccount = value;
                if (value != null)
                {
                    // Only a non-null account is written down, and its Id becomes
                    // BusinessObject.EventAccountId.
                    BusinessObject.EventAccountId = value.Id;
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
                // LineAccountId is set through ISimpleTransferSingleLineHelperObject. The business
                // object must also implement that interface, or the explicit cast throws
                // InvalidCastException. A cleared selection writes 0 rather than null.
                if (value != null)
                    ((ISimpleTransferSingleLineHelperObject)BusinessObject).LineAccountId = value.Id;
                else
                    ((ISimpleTransferSingleLineHelperObject)BusinessObject).LineAccountId = 0;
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
                // Clearing the card also clears CardId on the business object.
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
                if (value != null)
                {
                    // A null category clears CategoryId. Job and TaxCode below follow the same
                    // null-or-id pattern.
                    BusinessObject.CategoryId = value.Id;
                }
                else
                {
                    BusinessObject.CategoryId = null;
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
                if (value != null)
                {
                    // Stores the job's Id, and clearing the selection writes null to JobId.
                    BusinessObject.JobId = value.Id;
                }
                else
                {
                    BusinessObject.JobId = null;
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
                if (value != null)
                {
                    // Stores the tax code's Id on the business object, or null when the selection
                    // is cleared.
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
