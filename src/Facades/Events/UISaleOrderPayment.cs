/*
 * Wraps a sale order for a payment-taking sales screen, adding payment details, an amount paid
 * today and a remaining balance to the base sale-order facade. For foreign sales the local amount
 * paid today is derived from the foreign amount each time PaidTodayForeign is written, and
 * PaidTodayProxy chooses which of the two the screen edits. BalanceDue and BalanceDueForeign
 * subtract paid-to-date and paid-today from the order total. Validation adds cash receipt rules,
 * freight line amount rules and a two-decimal precision rule on PaidToday, and template edit mode
 * validation runs with shouldRunInBackground set to true. A companion list wraps sale orders as
 * these objects.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;

using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;


using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Rules;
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
    public class UISaleOrderPayment : UISaleOrder,
        IUIEnterSalePaidToday,
        IUIBasePaymentDetail, IUISaleLinkAccountHelper
    {
        /// <summary>
        /// Cached customer facade for the order's card, rebuilt when the card changes.
        /// </summary>
        UICustomer _customer;
        UIPaymentDetails _paymentDetails;

        #region Construction

        public UISaleOrderPayment(ISaleOrder saleOrder) : base(saleOrder)
        {
        }
        #endregion

        #region Services

        private ISaleOrderTemplateService SaleOrderTemplateService
        {
            get
            {
                return Context.CreateService<ISaleOrderTemplateService>(false);
            }
        }

        #endregion

        #region Properties

        private UICustomer Customer
        {
            get
            {
                // Builds the customer when the card is a customer and none is cached, or rebuilds
                // it when the cached id differs from the card's; a non-customer card with nothing
                // cached gives null.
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
        public UIPaymentMethod PaymentMethod
        {
            get
            {
                if (PaymentDetails != null)
                {
                    return PaymentDetails.PaymentMethod;
                }

                return null;
            }
            set
            {
                if (PaymentDetails != null)
                {
                    PaymentDetails.PaymentMethod = value;

                    // Setting null on a customer order swaps in a copy of the customer's payment
                    // details, so the customer's defaults replace the cleared method. With no
                    // PaymentDetails the setter does nothing.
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
        [MultiCurrencyAmountMapping("Amount")]
        public decimal PaidToday { get; set; }

        /// <summary>
        /// Foreign amount paid today, rounded to two decimals on write; writing it is the only path
        /// in this class that recomputes PaidToday.
        /// </summary>
        decimal _paidTodayForeign;
        [EnterSalesCloneTag(CloneTypes.EventOrder, Int32.MaxValue)]
        public decimal PaidTodayForeign
        {
            get { return _paidTodayForeign; }
            set
            {
                // Half-way values round away from zero, e.g. 20.125 becomes 20.13.
                _paidTodayForeign = Math.Round(value, 2, MidpointRounding.AwayFromZero);
                
                CalculatePaidTodayFromForeign();
            }
        }

        /// <summary>
        /// Routes the screen's single amount field to the foreign or the local figure depending on
        /// the order's currency.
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

        private void CalculatePaidTodayFromForeign()
        {
            // Local orders keep PaidToday as entered. For foreign orders, 40.00 at rate 0.8 gives
            // PaidToday 50.00; a null rate gives zero.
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
                // Local order: Amount 1000 minus PaidToDate 200 minus PaidToday 300 gives 500.
                // Foreign order: the foreign balance divided by the rate, or by 1 when the rate is
                // null, e.g. 150 at 1.2 gives 125 after local rounding.
                return (BusinessObject.IsForeignSale == false) ? Amount.Value - PaidToDate - PaidToday : RoundingUtility.RoundLocalCurrency((BalanceDueForeign.GetValueOrDefault()) / (Convert.ToDecimal(CurrencyExchangeRate.GetValueOrDefault(1))));
            }
        }

        public override decimal? BalanceDueForeign
        {
            // Null for local orders; otherwise the foreign total minus the foreign paid-to-date
            // and paid-today amounts.
            get { return (BusinessObject.IsForeignSale == false) ? (decimal?)null : AmountForeign - PaidToDateForeign - PaidTodayForeign; }
        }

        #endregion

        #region Override Method(s)

        /// <summary>
        /// Adds the cash receipt line's Amount and PaymentDetails rules, converted to this UI type,
        /// to the inherited rules, with Union removing duplicates.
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
            // Orders in template edit mode are validated through the template path, which always
            // passes true for background running.
            if (IsInEditTemplateMode && businessObject != null && businessObject is ISaleOrder)
            {
                return GetValidationResultsOnEditTemplateMode(businessObject as ISaleOrder, propertyNames);
            }
            return base.GetValidationResults(businessObject, propertyNames, shouldRunInBackground);
        }

        #endregion

        #region IUISaleLinkAccountHelper Implementation
        public bool IsInEditTemplateMode { get; set; }
        public string BankAccountName { get; set; }
        public string UndepositedFundBankAccount { get; set; }
        public bool IsBankAccount { get; set; }
        public bool IsUndepositedFund { get; set; }
        /// <summary>
        /// The card charge is the local amount paid today.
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
        /// Explicit implementations hand the account-linking helper the freight line, freight total
        /// and local paid-today amount.
        /// </summary>
        IUIFinancialLine IUISaleLinkAccountHelper.FreightLine { get { return FreightLine; } }
        decimal IUISaleLinkAccountHelper.FreightAmount { get { return Freight; } }
        decimal IUISaleLinkAccountHelper.PaidToday { get { return PaidToday; } }
        void IUISaleLinkAccountHelper.SetFreightAccount(int? accountId)
        {
            // No freight line means the account id is ignored.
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
        /// Keeps the given rules, adds the order freight line's Amount rules re-targeted onto this
        /// type, then a two-decimal precision rule on PaidToday whose name comes from a lambda, so
        /// a rename stays in step.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(
            IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var list = new List<IUIBusinessRuleDescriptor>();
            list.AddRange(uiRules); 
            
            // The freight line is given this facade's context and validation service before its
            // rules are read.
            var eventFreightLine = new UISaleOrderFreightLine();
            eventFreightLine.SetContext(Context);
            eventFreightLine.SetValidator(ValidationService);
            var eventFreightLineRules = eventFreightLine.GetObjectRules();

            var converted = UIRuleConversion.ConvertUIRulesToNewType(

                typeof(UISaleOrderFreightLine), GetType(), eventFreightLineRules, "Amount");

            list.AddRange(converted);
            //precision rule for PaidToday
            list.Add(new UIBusinessRuleDescriptor(GetType(), ObjectDescriber.GetName<UISaleOrderPayment, decimal>(e => e.PaidToday), "CommonBusinessRules.DecimalPrecision", "CommonBusinessRules.DecimalPrecision", new List<RuleParameter>
			{
				new RuleParameter {Name = "", Value = "2"}
			}));
            return list;
        }
        #endregion
        #region Edit Sale Template Validations


        IEnumerable<IValidationResult> GetValidationResultsOnEditTemplateMode(ISaleOrder businessObject, IEnumerable<string> propertyNames)
        {
            // Runs the base validation directly with background running set to true.
            return base.GetValidationResults(businessObject, propertyNames, true);
        }


       

      
        #endregion
    }

    /// <summary>
    /// Collection facade that wraps each sale order as a UISaleOrderPayment.
    /// </summary>
    public class UISaleOrderPaymentList : UIEntityList<UISaleOrderPayment, ISaleOrder>
    {
        #region Construction

        public UISaleOrderPaymentList() { }

        public UISaleOrderPaymentList(IEnumerable<ISaleOrder> SaleOrderList) : base(SaleOrderList) { }

        #endregion
    }
}
