/*
 * Presents a pay liability event to the UI on top of the shared transfer-event base, passing
 * address, statement text and cheque state straight through to the business object. LinesType
 * classifies the event by the interfaces its lines implement. FromDate and ToDate hold a filter
 * range that is seeded once from the business object's FilterDateFrom and FilterDateTo properties,
 * then kept in fields that raise change notifications on set. ValidateDates checks that range, and
 * ExtendUIRules registers rule descriptors for both date properties. The explicit
 * IUICardAdressHelper members fill Address from the event's Card, and InjectCardEntity accepts a
 * card only when its Id matches the event's CardId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.CustomAttributes;
using VALNEVIK.Huxley.API.Descriptors;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{

	/// <summary>
	/// UIPayLiabilityEvent
	/// </summary>
	public class UIPayLiabilityEvent : UIBaseTransferEvent, IUIEntity<IPayLiabilityEvent>, IUICardAdressHelper
	{
		#region Constructors

		/// <summary>
		/// Creates a UIPayLiabilityEvent instance
		/// </summary>
		public UIPayLiabilityEvent(IPayLiabilityEvent payLiabilityEvent)
			: base(payLiabilityEvent)
		{
		}

		#endregion
		
		#region Properties

        /// <summary>
        /// Strongly Typed Business Object
        /// </summary>
        public new IPayLiabilityEvent BusinessObject => base.BusinessObject as IPayLiabilityEvent;

        /// <summary>
        /// Returns the type of lines this pay liability has.
        /// </summary>
        public PayLiabilityType LinesType
        {
            get
            {
                // Checks run in a fixed priority, so an event whose lines mix kinds is reported by
                // its first match. A deduction line wins over expense, tax and superannuation
                // lines.
                if (this.HasLines)
                {
                    if (this.BusinessObject.Lines.Any(t => t is IPayLiabilityEventDeductionLine))
                    {
                        return PayLiabilityType.Deduction;
                    }

                    if (this.BusinessObject.Lines.Any(t => t is IPayLiabilityEventExpenseLine))
                    {
                        return PayLiabilityType.Expense;
                    }

                    if (this.BusinessObject.Lines.Any(t => t is IPayLiabilityEventTaxLine))
                    {
                        return PayLiabilityType.Tax;
                    }

                    if (this.BusinessObject.Lines.Any(
                        t =>
                            t is IPayLiabilityEventSuperannuationDeductionAfterTaxLine ||
                            t is IPayLiabilityEventSuperannuationDeductionBeforeTaxLine ||
                            t is IPayLiabilityEventSuperannuationExpenseLine))
                    {
                        return PayLiabilityType.SuperannuationAmount;
                    }
                }

                // Reached both when there are no lines and when no line implements any of the
                // tested interfaces. Checking HasLines first avoids only the first case.
                throw new NotSupportedException("Line type is not supported or the Pay Liability has no lines.");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this Pay Liability has lines.
        /// </summary>
        /// <value>
        ///   true if this instance has lines; otherwise, false.
        /// </value>
        public bool HasLines => this.BusinessObject.Lines.Any();

        /// <summary>
        /// Injects the business object.
        /// </summary>
        /// <param name="businessObject">The business object.</param>
        public new void InjectBusinessObject(IPayLiabilityEvent businessObject)
        {
            // Narrows the parameter to IPayLiabilityEvent; the base method performs the injection.
            base.InjectBusinessObject(businessObject);
        }

		/// <summary>
		/// Address
		/// </summary>
		public string Address
		{
			get { return BusinessObject.Address; }
			set { BusinessObject.Address = value; }
		}

		/// <summary>
		/// StatementText
        /// <remarks>
        /// This is the property that is displayed in the window.
        /// The BusinessObject.Text is what is the Payslip in reports.
        /// So we had to use 2 business Objects
        /// </remarks>
		/// </summary>
        [BusinessEntityPropertyMapping("Text01")]
		public string StatementText
		{
			get { return BusinessObject.Text01; }
			set { BusinessObject.Text01 = value; }
		}

		/// <summary>
		/// ChequeAlreadyPrinted
		/// </summary>
		public bool ChequeAlreadyPrinted
		{
			get { return BusinessObject.ChequeAlreadyPrinted; }
			set { BusinessObject.ChequeAlreadyPrinted = value; }
		}

		/* Plugin Begin */

        private DateTime? _dateFrom;

        /// <summary>
        /// Date From
        /// </summary>
        public DateTime FromDate
        {
            get
            {
                // The first read fixes the value. A stored field wins, then FilterDateFrom from
                // the business object's Properties, then the first day of the current client
                // month. The result is cached, so later changes to Properties are ignored.
                if (_dateFrom != null)
                {
                    return _dateFrom.Value;
                }

                if (this.BusinessObject != null)
                {
                    if (this.BusinessObject.Properties.ContainsKey("FilterDateFrom"))
                    {
                        _dateFrom = this.BusinessObject.Properties["FilterDateFrom"].ToDateTime();
                    }
                    else
                    {
                        _dateFrom = DateUtility.GetFirstDayOfThisMonth(DateUtility.TodayForClient());
                    }
                }

                // Reached without a cached value only when BusinessObject is null. Today's client
                // date is returned then without being stored, so a later read tries the business
                // object again.
                return _dateFrom != null ? _dateFrom.Value : DateUtility.TodayForClient();
            }
            set
            {
                // Notification fires only when the value actually changes. Setting a date also
                // ends the Properties lookup, because the field is no longer null.
                if (_dateFrom != value)
                {
                    _dateFrom = value;
                    InvokeUIPropertyChanged("FromDate");
                }
            }
        }

        private DateTime? _dateTo;

        /// <summary>
        /// Date To
        /// </summary>
        public DateTime ToDate
        {
            get
            {
                if (_dateTo != null)
                {
                    return _dateTo.Value;
                }

                if (this.BusinessObject != null)
                {
                    if (this.BusinessObject.Properties.ContainsKey("FilterDateTo"))
                    {
                        _dateTo = this.BusinessObject.Properties["FilterDateTo"].ToDateTime();
                    }
                    else
                    {
                        // Unlike FromDate, the default end of the range is today, so by default
                        // the range runs from the first of this month to today.
                        _dateTo = DateUtility.TodayForClient();
                    }
                }

                return _dateTo != null ? _dateTo.Value : DateUtility.TodayForClient();
            }
            set
            {
                if (_dateTo != value)
                {
                    _dateTo = value;
                    InvokeUIPropertyChanged("ToDate");
                }
            }
        } 

        #endregion
        #region Methods

        /// <summary>
        /// Choosing a different card for the address is not supported through this helper.
        /// </summary>
        void IUICardAdressHelper.SetCardForAddress(UICardLookup card)
        {
            throw new NotSupportedException();
        }

        UICardLookup IUICardAdressHelper.CardForAddress
        {
            // Returns the inherited Card, so the helper always works from the card attached to
            // this event.
            get { return Card; }
        }

        void IUICardAdressHelper.SetAddress(int index)
        {
            // A negative index or a missing Card leaves Address unchanged. Otherwise the card's
            // address at that index is formatted through AddressFormatter, using this entity's
            // context and the card's Id.
            if (index >= 0 && ((IUICardAdressHelper) this).CardForAddress != null)
            {
                Address = AddressFormatter.GetCardFullAddressByIndex(
                    this.Context,
                    ((IUICardAdressHelper)this).CardForAddress.Id,
                    index);
            }
        }

        void IUICardAdressHelper.SetAddress(string address)
        {
            Address = address;
        }

        /// <summary>
        /// Extends the UI rules.
        /// </summary>
        /// <param name="uiRules">The UI rules.</param>
        /// <returns></returns>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(
            IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // Base rules come first in the returned list, and a null result from the base is
            // treated as no rules.
            var extendUIRules = base.ExtendUIRules(uiRules);

            var rules = new List<IUIBusinessRuleDescriptor>();

            if (extendUIRules != null)
            {
                rules.AddRange(extendUIRules);
            }

            // Each descriptor names its date property and passes the same out-of-range identifier
            // twice, with a single parameter that has no name or value.
            rules.Add(
                new UIBusinessRuleDescriptor(
                    this.GetType(),
                    "FromDate",
                    "UIPayLiabilityEvent_DateFromOutOfRange",
                    "UIPayLiabilityEvent_DateFromOutOfRange",
                    new List<RuleParameter>
                    {
                        new RuleParameter
                        {
                            Name = string.Empty, Value = string.Empty
                        }
                    }));

            rules.Add(
                new UIBusinessRuleDescriptor(
                    this.GetType(),
                    "ToDate",
                    "UIPayLiabilityEvent_DateToOutOfRange",
                    "UIPayLiabilityEvent_DateToOutOfRange",
                    new List<RuleParameter>
                    {
                        new RuleParameter
                        {
                            Name = string.Empty, Value = string.Empty
                        }
                    }));

            return rules;
        }

        /// <summary>
        /// Validates the from and to dates
        /// </summary>
        /// <returns></returns>
        public IUIValidationResult ValidateDates(string propertyName)
        {
            // Reading FromDate and ToDate here can seed them from their defaults. Equal dates
            // pass; only a start after the end is an error, reported on whichever of the two
            // properties was asked for.
            if (this.FromDate > this.ToDate)
            {
                if (propertyName == "FromDate")
                {
                    return new UIValidationResult(this, "FromDate", Severity.Error, UIValidationCode.Error_UIPayLiabilityEvent_DateFromOutOfRange);
                }
                
                if (propertyName == "ToDate")
                {
                    return new UIValidationResult(this, "ToDate", Severity.Error, UIValidationCode.Error_UIPayLiabilityEvent_DateToOutOfRange);
                }
            }
            else
            {
                // A valid range returns a result carrying UIValidationCode.NoError for the named
                // property.
                if (propertyName == "FromDate")
                {
                    return new UIValidationResult(this, "FromDate", Severity.Error, UIValidationCode.NoError);
                }
                
                if (propertyName == "ToDate")
                {
                    return new UIValidationResult(this, "ToDate", Severity.Error, UIValidationCode.NoError);
                }
            }

            // Any property name other than FromDate or ToDate yields null, whatever the dates are.
            return null;
        }

        /// <summary>
        /// InjectUICard
        /// </summary>
        /// <param name="card"></param>
        public void InjectCardEntity(UICard card)
        {
            // A null card, an event without a CardId, or a card with a different Id leaves the
            // current card field as it was. Only a matching card replaces it.
            if (card != null)
            {
                if (this.BusinessObject.CardId != null)
                {
                    if (this.BusinessObject.CardId.Value == card.Id)
                    {
                        _cardEntity = card;
                    }
                }   
            }

            return;
        } 
        /* Plugin End */
		#endregion
	}
}
