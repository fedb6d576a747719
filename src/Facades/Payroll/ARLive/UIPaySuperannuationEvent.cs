/*
 * Presents a superannuation payment event and its lines to the UI. UIPaySuperannuationEvent wraps
 * the event through the transfer-event base, raises a UI notification when the account changes,
 * and adds a date-range check plus an informational note during validation. Its Lines are
 * UIPaySuperannuationEventLine wrappers supplied by the caller. Each line resolves the employee's
 * display name lazily from the context's card lookup and caches it. UIPaySuperannuationEventList
 * gathers wrapped events.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ARLive
{
    public class UIPaySuperannuationEvent : UIBaseTransferEvent, IUIEntity<IPaySuperannuationEvent>
    {
        public UIPaySuperannuationEvent(IPaySuperannuationEvent paySuperannuationEvent)
            : base(paySuperannuationEvent)
        {
        }

        /// <summary>
        /// Hides the base property with the event-specific type; the as-cast yields null if the
        /// base holds a different kind of business object.
        /// </summary>
        public new IPaySuperannuationEvent BusinessObject
        {
            get { return base.BusinessObject as IPaySuperannuationEvent; }
        }

        /// <summary>
        /// Narrows injection to the superannuation event type and hands the object to the base for
        /// storage.
        /// </summary>
        public void InjectBusinessObject(IPaySuperannuationEvent businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public new UIAccount Account
        {
            get { return base.Account; }
            set
            {
                // The base stores the value first, then the UI is notified under the name Account.
                base.Account = value;
                InvokeUIPropertyChanged("Account");
            }
        }

        public decimal AccountBalance
        {
            // Read through Account on each get, so it follows whichever account is set; Account
            // and its CurrentBalance must be non-null.
            get { return Account.CurrentBalance.ValueInLocalCurrency; }
        }

        /// <summary>
        /// Each date attribute names the other date as its secondary validation partner, linking
        /// DatedFrom and DatedTo as a pair.
        /// </summary>
        [SecondaryValidationPropertyMapping("DatedTo")]
        public DateTime DatedFrom
        {
            get { return BusinessObject.DatedFrom; }
            set { BusinessObject.DatedFrom = value; }
        }

        [SecondaryValidationPropertyMapping("DatedFrom")]
        public DateTime DatedTo
        {
            get { return BusinessObject.DatedTo; }
            set { BusinessObject.DatedTo = value; }
        }

        /// <summary>
        /// Extends the base results. It adds the date-range entries when the whole object or
        /// DatedTo is validated, and on every call it adds an informational entry on DateOccurred.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var validationResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            // An empty property name means whole-object validation; a request naming only
            // DatedFrom skips the range check.
            if (string.IsNullOrEmpty(wrappedPropertyName) || wrappedPropertyName == ObjectDescriber.GetName(() => DatedTo))
            {
                // Equal dates pass. A DatedFrom one day after DatedTo gives an Error on both
                // fields with the date-range code.
                if (DatedFrom > DatedTo)
                {
                    validationResults.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => DatedFrom), Severity.Error, UIValidationCode.EpicFrequency_DateRangeError));
                    validationResults.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => DatedTo), Severity.Error, UIValidationCode.EpicFrequency_DateRangeError));
                }
                else
                {
                    // A valid range still adds a Warn result with an Undefined code for each date,
                    // so both properties receive an entry on this path either way.
                    validationResults.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => DatedFrom), Severity.Warn, UIValidationCode.Undefined));
                    validationResults.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => DatedTo), Severity.Warn, UIValidationCode.Undefined));
                }    
            }

            // Added whatever property is being validated, including when the range check was
            // skipped.
            validationResults.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => DateOccurred), Severity.Info, UIValidationCode.PaySuperannuation_DirectEntryInfo));

            return validationResults;
        }

        /// <summary>
        /// Supplied from outside; nothing in this class fills or reads it.
        /// </summary>
        public IEnumerable<UIPaySuperannuationEventLine> Lines { get; set; }
    }

    public class UIPaySuperannuationEventList : UIEntityList<UIPaySuperannuationEvent, IPaySuperannuationEvent>
    {
        public UIPaySuperannuationEventList()
        {
        }

        public UIPaySuperannuationEventList(IEnumerable<IPaySuperannuationEvent> list)
            : base(list)
        {
        }
    }

    /// <summary>
    /// Wraps one superannuation event line. Checked, ReadOnly, the date, category name, card id and
    /// fund name are held only here and set by the caller. The ids and the amount read from the
    /// wrapped line.
    /// </summary>
    public class UIPaySuperannuationEventLine : UIObject<IPaySuperannuationEventLine>, IUICheckable
    {
        public UIPaySuperannuationEventLine(IPaySuperannuationEventLine businessObject)
            : base(businessObject)
        {
        }

        public DateTime DateOccurred { get; set; }

        public string PayrollCategoryName { get; set; }

        public int CardId { get; set; }

        /// <summary>
        /// Cache for the resolved card name; it stays unset until a lookup succeeds.
        /// </summary>
        private string _cardName;
        /// <summary>
        /// Both mapping attributes tie Name to the employee payment event and line ids.
        /// </summary>
        [BusinessEntityPropertyMapping("EmployeePaymentEventLineId")]
        [BusinessEntityPropertyMapping("EmployeePaymentEventId")]
        public string Name
        {
            get
            {
                // An empty string counts as not cached, so the lookup is tried again.
                if (!string.IsNullOrEmpty(_cardName))
                {
                    return _cardName;
                }

                ICardLookup cardLookup;

                // On a failed lookup the cache is unchanged and returned as is, so the caller may
                // get null and the next read retries.
                if (Context.TryGetLookupObjectWithRefresh(CardId, out cardLookup))
                {
                    // Individuals show as Name, then a comma, then Name2: a Name of Smith and a
                    // Name2 of Jo give "Smith, Jo". Other cards show CompanyName.
                    _cardName = cardLookup.IsIndividual ? cardLookup.Name + ", " + cardLookup.Name2 : cardLookup.CompanyName;
                }

                return _cardName;
            }
        }

        /// <summary>
        /// Plain settable text filled by the caller; the attribute maps it to SuperannuationFundId.
        /// </summary>
        [BusinessEntityPropertyMapping("SuperannuationFundId")]
        public string SuperannuationFundName { get; set;  }

        public int AccountId
        {
            get { return BusinessObject.AccountId; }
        }

        public int SuperannuationFundId
        {
            get { return BusinessObject.SuperannuationFundId; }
        }

        public int EmployeePaymentEventId
        {
            get { return BusinessObject.EmployeePaymentEventId; }
        }

        public int EmployeePaymentEventLineId
        {
            get { return BusinessObject.EmployeePaymentEventLineId; }
        }

        public IUIAmount Amount
        {
            // Builds a new summary amount on each read from Amount.Value, which must hold a value.
            get { return new UISummaryAmount(Context, null, null, BusinessObject.Amount.Value); }
        }

        public bool Checked { get; set; }

        public bool ReadOnly { get; set; }
    }
}
