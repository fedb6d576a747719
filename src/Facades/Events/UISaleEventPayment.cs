/*
 * Wraps a sale event for a payment-taking sales screen, adding payment details, an amount paid
 * today and a remaining balance to the base sale-event facade. Amounts paid today are held in
 * local currency and, for foreign sales, also in foreign currency. Writing the foreign figure, or
 * changing an already set exchange rate, recomputes the local figure, and PaidTodayProxy picks
 * which of the two the screen edits. BalanceDue and BalanceDueForeign subtract paid-to-date and
 * paid-today from the sale total. Validation adds cash receipt rules, freight line amount rules
 * and a two-decimal precision rule, and in template edit mode it runs with shouldRunInBackground
 * forced to true. A companion list type wraps a collection of sale events as these objects.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;
using VALNEVIK.Huxley.API.Session;
using VALNEVIK.Huxley.API.UIValidation;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Rules;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UISaleEventPayment : UISaleEvent,
        IUIEnterSalePaidToday,
        IUIBasePaymentDetail, IUISaleLinkAccountHelper
    {
        /// <summary>
        /// Cached customer facade built from the card; the Customer getter rebuilds it when the
        /// card's id no longer matches.
        /// </summary>
        UICustomer _customer;
        UIPaymentDetails _paymentDetails;
       

        #region Construction

        public UISaleEventPayment(ISaleEvent saleEvent) : base(saleEvent)
        {
        }

        #endregion

        #region Services

        ISaleEventTemplateService SaleEventTemplateService
        {
            get
            {
                return Context.CreateService<ISaleEventTemplateService>(false);
            }
        }

        #endregion

        #region Properties

        public UICustomer Customer
        {
            get
            {
                // Builds the customer when the card is a customer and nothing is cached, or
                // rebuilds it when the cached one belongs to a different card id; a non-customer
                // card with nothing cached yields null.
                if ((Card.Type == CardType.Customer && _customer == null) || (_customer != null && _customer.Id != Card.Id))
                {
                    _customer = (UICustomer)BuildUIObject(CardEntity.BusinessObject as ICustomer);
                }
                return _customer;
            }
        }

        /// <summary>
        /// Sets/Gets the payment method.  When setting this value, this method will:
        ///     a.)	Copy the value of the Payment Method to the _paymentDetails property
        ///     b.)	If the value of payment is Null and the card is a customer, copy the Customer 
        ///         payment details to the _paymentdetails property
        /// </summary>
        [BusinessEntityPropertyMapping("PaymentMethod")]
        public UIPaymentMethodLookup PaymentMethod
        {
            get
            {
                if (PaymentDetails != null)
                {
                    return PaymentDetails.PaymentMethodLookup;
                }

                return null;
            }
            set
            {
                if (PaymentDetails != null)
                {
                    PaymentDetails.PaymentMethodLookup = value;

                    // Clearing the method on a customer sale replaces the whole PaymentDetails
                    // with a copy of the customer's own details, so the null just written to the
                    // old object is dropped and the customer's defaults take over. While
                    // PaymentDetails is null the setter does nothing.
                    if (value == null && Card != null && Card.Type == CardType.Customer)
                    {
                        PaymentDetails = Customer.PaymentDetails.Clone(UIPaymentDetails.PaymentDetailsServices.RecievePayment);
                    }
                }
            }
        }

        /// <summary>
        /// The <see cref="UIPaymentDetails"/>
        /// </summary>
        [EnterSalesCloneTag(CloneTypes.EventOrder, Int32.MaxValue)]
        public UIPaymentDetails PaymentDetails
        {
            get
            {
                return _paymentDetails;
            }
            set
            {
                _paymentDetails = value;
            }
        }

        [EnterSalesCloneTag(CloneTypes.EventOrder, Int32.MaxValue)]
        public decimal PaidToday { get; set; }

        /// <summary>
        /// Foreign-currency amount paid today, kept at two decimals; for foreign sales PaidToday is
        /// derived from it.
        /// </summary>
        decimal _paidTodayForeign;
        [EnterSalesCloneTag(CloneTypes.EventOrder, Int32.MaxValue)]
        public decimal PaidTodayForeign
        {
            get { return _paidTodayForeign; }
            set
            {
                // Rounds half away from zero before the local figure is derived, e.g. 100.005
                // becomes 100.01.
                _paidTodayForeign = Math.Round(value, 2, MidpointRounding.AwayFromZero);

                CalculatePaidTodayFromForeign();
            }
        }

        /// <summary>
        /// Single bindable amount for the screen: it reads and writes the foreign figure when the
        /// sale is in foreign currency and the local one otherwise. The two-decimal precision rule
        /// added in ExtendUIRules targets this property.
        /// </summary>
        public decimal PaidTodayProxy
        {
            get { return IsForeignCurrency ? PaidTodayForeign : PaidToday; }
            set
            {
                if (IsForeignCurrency)
                {
                    PaidTodayForeign = value;
                }
                else
                {
                    PaidToday = value;
                }
            }
        }

        protected override void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            base.OnAfterCurrencyExchangeRate(oldExchangeRate, newExchangeRate);

            // Recomputes PaidToday only when a previous rate existed; a first rate assignment
            // leaves PaidToday as it is.
            if (oldExchangeRate != null)
            {
                CalculatePaidTodayFromForeign();
            }
        }

        private void CalculatePaidTodayFromForeign()
        {
            // Local sales leave PaidToday untouched. For foreign sales the local amount is foreign
            // divided by rate, rounded to two places, e.g. 100.01 at rate 0.5 gives 200.02; a null
            // rate sets PaidToday to zero.
            if (BusinessObject.IsForeignSale)
            {
                PaidToday = BusinessObject.CurrencyExchangeRate != null
                    ? Math.Round(_paidTodayForeign / Convert.ToDecimal(BusinessObject.CurrencyExchangeRate),
                        2, MidpointRounding.AwayFromZero)
                    : Decimal.Zero;
            }
        }

       

        [MultiCurrencyAmountMapping("Amount")]
        public override decimal BalanceDue
        {
            get
            {
                // Local sale: Amount 500, PaidToDate 100 and PaidToday 50 give 350. Foreign sale:
                // the foreign balance is divided by the rate, or by 1 when no rate is set, and
                // rounded as local currency, e.g. 300 at rate 1.5 gives 200.
                return (BusinessObject.IsForeignSale == false) ? Amount.Value - PaidToDate.Value - PaidToday : RoundingUtility.RoundLocalCurrency((BalanceDueForeign.GetValueOrDefault()) / (Convert.ToDecimal(CurrencyExchangeRate.GetValueOrDefault(1))));
            }
        }

        public override decimal? BalanceDueForeign
        {
            // Null for local sales. For foreign sales, AmountForeign 500 minus PaidToDateForeign
            // 100 minus PaidTodayForeign 100 gives 300.
            get { return (BusinessObject.IsForeignSale == false) ? (decimal?)null : AmountForeign - PaidToDateForeign - PaidTodayForeign; }
        }

        #endregion

        #region Override Method(s)

        /// <summary>
        /// Takes the cash receipt line rules for Amount and PaymentDetails, converts them to rules
        /// on this UI type and merges them with the inherited rules; Union drops any rule equal to
        /// one already present.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
        {
            IEnumerable<IUIBusinessRuleDescriptor> rules;

            rules = base.GetRules(uiObjectType);

            var cashPurchaseRules = Context.CreateService<ICashReceiptService>(false).GetValidationRules(typeof(ICashReceiptEventLine));
            var cashPurchaseLinesRules = cashPurchaseRules.Where(x => x.PropertyName == "Amount");
            cashPurchaseLinesRules = cashPurchaseLinesRules.Union(cashPurchaseRules.Where(x => x.PropertyName == "PaymentDetails"));

            var cashPurchaseUIRules = UIRuleConversion.ConvertBusRulesToUIRules(uiObjectType, cashPurchaseLinesRules);
            return rules.Union(cashPurchaseUIRules);
        }


         

        protected override IEnumerable<IValidationResult> GetValidationResults(object businessObject, IEnumerable<string> propertyNames, bool shouldRunInBackground = true)
        {
            // Sale events in template edit mode go through the template path, which ignores the
            // caller's shouldRunInBackground and passes true.
            if (IsInEditTemplateMode && businessObject != null && businessObject is ISaleEvent)
            {
                return GetValidationResultsOnEditTemplateMode(businessObject as ISaleEvent, propertyNames);
            }
            return base.GetValidationResults(businessObject, propertyNames, shouldRunInBackground);
        }

        #endregion

        #region IUISaleLinkAccountHelper Implementation

        public ISaleOrder ConvertedFromOrder { get; set; }

        public ISaleQuote ConvertedFromQuote { get; set; }

        public bool IsInEditTemplateMode { get; set; }

        public string BankAccountName { get; set; }

        public string UndepositedFundBankAccount { get; set; }

        public bool IsBankAccount { get; set; }

        public bool IsUndepositedFund { get; set; }

        /// <summary>
        /// The card charge equals the local amount paid today.
        /// </summary>
        public decimal CardChargeAmount { get { return PaidToday; } }

        #endregion

        #region Payment Methods related Properties & Methods

        bool _updateCustomerPaymentDetails;
        public bool UpdateCustomerPaymentDetails
        {
            get
            {
                return _updateCustomerPaymentDetails;
            }
            set
            {
                _updateCustomerPaymentDetails = value;
            }
        }
        #region IUISaleLinkAccountHelper Implementation

        /// <summary>
        /// Explicit implementations give the account-linking helper the freight line, the freight
        /// total and the local paid-today amount.
        /// </summary>
        IUIFinancialLine IUISaleLinkAccountHelper.FreightLine { get { return FreightLine; } }
        decimal IUISaleLinkAccountHelper.FreightAmount { get { return Freight; } }
        decimal IUISaleLinkAccountHelper.PaidToday { get { return PaidToday; } }
        void IUISaleLinkAccountHelper.SetFreightAccount(int? accountId)
        {
            // Without a freight line the account id is ignored.
            if (FreightLine != null)
            {
                FreightLine.SetDefaultAccount(accountId);
            }
        }
        bool _isEditPaymentMethodAllowed;
        public bool IsEditPaymentMethodAllowed
        {
            get { return _isEditPaymentMethodAllowed; }
            set { _isEditPaymentMethodAllowed = value; }
        }

        #endregion

        #endregion
        #region Cash Purchase screen business rules

        /// <summary>
        /// Starts from the given rules, then adds the freight line's Amount rules moved from the
        /// freight line type onto this type, and a two-decimal precision rule on PaidTodayProxy.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(
            IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var list = new List<IUIBusinessRuleDescriptor>();
            list.AddRange(uiRules);

            // A standalone freight line gets this facade's context and validation service before
            // its rules are read.
            var eventFreightLine = new UISaleEventFreightLine();
            eventFreightLine.SetContext(Context);
            eventFreightLine.SetValidator(ValidationService);
            var eventFreightLineRules = eventFreightLine.GetObjectRules();

            var converted = UIRuleConversion.ConvertUIRulesToNewType(

                typeof(UISaleEventFreightLine), GetType(), eventFreightLineRules, "Amount");

            list.AddRange(converted);
            //precision rule for paidtoday
            list.Add(new UIBusinessRuleDescriptor(GetType(), "PaidTodayProxy", "CommonBusinessRules.DecimalPrecision", "CommonBusinessRules.DecimalPrecision", new List<RuleParameter>
			{
				new RuleParameter {Name = "", Value = "2"}
			}));
            return list;
        }
        #endregion
        #region Edit Sale Template Validations

        IEnumerable<IValidationResult> GetValidationResultsOnEditTemplateMode(ISaleEvent businessObject, IEnumerable<string> propertyNames)
        {
            // Calls the base validation directly with background running set to true.
            return base.GetValidationResults(businessObject, propertyNames, true);
        }
        #endregion
    }

    /// <summary>
    /// Collection facade that wraps each sale event as a UISaleEventPayment.
    /// </summary>
    public class UISaleEventPaymentList : UIEntityList<UISaleEventPayment, ISaleEvent>
    {
        #region Construction

        public UISaleEventPaymentList() { }

        public UISaleEventPaymentList(IEnumerable<ISaleEvent> SaleEventList) : base(SaleEventList) { }

        #endregion
    }
}
