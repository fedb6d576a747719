/*
 * Adds a paid-today amount to a purchase order facade, held both in local currency and in foreign
 * currency, and subtracts it in the balance-due figures. Setting PaidTodayForeign rounds it to two
 * places and, for foreign purchases, recomputes PaidToday by dividing by the order's exchange
 * rate. UpdatePaidToday and OnAfterCurrencyExchangeRate keep the two amounts in step when the
 * currency mode or the rate changes. Validation takes a separate path while IsInEditTemplateMode
 * is set. The rule set is extended with cash-receipt rules, freight-line rules retargeted to this
 * type, and a two-place precision rule on PaidToday.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.BusinessRules;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public partial class UIPurchaseOrderPayment : UIPurchaseOrder, IUIEnterPurchasePaidToday, IUIPurchaseLinkAccountHelper
    {
        #region Backing fields
        /// <summary>
        /// Holds the already rounded foreign amount; CalculatePaidTodayFromForeign reads this field
        /// directly.
        /// </summary>
        private decimal _paidTodayForeign; 
        #endregion

        #region Constructor
        public UIPurchaseOrderPayment(IPurchaseOrder purchaseOrder)
            : base(purchaseOrder)
        {
        } 
        #endregion

        #region Properties

        /// <summary>
        /// When true and the validated object is an IPurchaseOrder, GetValidationResults skips the
        /// base validation.
        /// </summary>
        public bool IsInEditTemplateMode { get; set; }

        /// <summary>
        /// Get the PurchaseOrderTemplateService
        /// </summary>
        private IPurchaseOrderTemplateService PurchaseOrderTemplateService
        {
            get
            {
                return Context.CreateService<IPurchaseOrderTemplateService>(false);
            }
        }

        /// <summary>
        /// When non-null, BalanceDue and BalanceDueForeign leave the paid-today amount out of the
        /// balance.
        /// </summary>
        public IPurchaseOrder ConvertedFromOrder { get; set; }

        [EnterPurchasesCloneTag(CloneTypes.EventOrder, int.MaxValue)]
        public decimal PaidToday { get; set; }

        [EnterPurchasesCloneTag(CloneTypes.EventOrder, int.MaxValue)]
        public decimal PaidTodayForeign
        {
            get { return _paidTodayForeign; }
            set
            {
                // Rounding happens before conversion: 10.005 is stored as 10.01, and at rate 0.5
                // PaidToday becomes 20.02.
                _paidTodayForeign = decimal.Round(value, 2, MidpointRounding.AwayFromZero);
                // Side effect: for foreign purchases this overwrites PaidToday; for local
                // purchases PaidToday is left as it was.
                CalculatePaidTodayFromForeign();
            }
        }
        #endregion


        #region Methods
        /// <summary>
        /// The flags give the currency mode before and after a change; a local-to-local change does
        /// nothing.
        /// </summary>
        public void UpdatePaidToday(bool wasForeignCurrency, bool isForeignCurrency)
        {
            if (wasForeignCurrency && !isForeignCurrency)
            {
                var tempForeignPaidToday = PaidTodayForeign;
                // The foreign amount is cleared before PaidToday is assigned, because this setter
                // recalculates PaidToday while the order is still foreign and would overwrite the
                // carried value. The amount moves across unconverted.
                PaidTodayForeign = decimal.Zero;
                PaidToday = tempForeignPaidToday;
            }
            
            if (!wasForeignCurrency & isForeignCurrency)
            {
                // The local amount becomes the foreign one, and the setter converts it back: 100
                // at rate 0.8 gives PaidToday 125.00.
                PaidTodayForeign = PaidToday;
            }

            if (wasForeignCurrency & isForeignCurrency)
            {
                CalculatePaidTodayFromForeign();
            }
        }

        protected override void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            base.OnAfterCurrencyExchangeRate(oldExchangeRate, newExchangeRate);
            // Only a change from an existing rate triggers recalculation; the first rate set from
            // null leaves PaidToday untouched.
            if (oldExchangeRate.HasValue)
            {
                CalculatePaidTodayFromForeign();
            }
        }

        private void CalculatePaidTodayFromForeign()
        {
            if (!BusinessObject.IsForeignPurchase)
            {
                return;
            }
            // Without a rate, PaidToday becomes zero. Otherwise, for example, 50.00 foreign at
            // rate 0.75 gives 66.666… and rounds to 66.67.
            PaidToday = BusinessObject.CurrencyExchangeRate.HasValue
                        ? decimal.Round(
                            _paidTodayForeign / Convert.ToDecimal(BusinessObject.CurrencyExchangeRate),
                            2,
                            MidpointRounding.AwayFromZero)
                        : decimal.Zero;
        }
        #endregion

        #region IUIPurchase Members

        [MultiCurrencyAmountMapping("PaidToDate")]
        public override decimal BalanceDue
        {
            get 
            {
                if (BusinessObject.IsForeignPurchase)
                {
                    // Local balance is derived from the foreign balance divided by the facade's
                    // rate, treating a missing rate as 1: 40 foreign at 0.8 gives 50 before local
                    // rounding.
                    return RoundingUtility.RoundLocalCurrency((BalanceDueForeign.GetValueOrDefault() / CurrencyExchangeRate.GetValueOrDefault(1)));
                }

                // For example, Amount 500, PaidToDate 100 and PaidToday 150 give 250; an order
                // converted from another gives 400.
                if (ConvertedFromOrder == null) return Amount.Value - PaidToDate - PaidToday;
                
                return Amount.Value - PaidToDate;
            }
        }

        public override decimal? BalanceDueForeign
        {
            get
            {
                // Local purchases return null; converted orders again exclude the paid-today
                // amount.
                return BusinessObject.IsForeignPurchase ? ConvertedFromOrder != null ? AmountForeign - PaidToDateForeign
                                                                              : AmountForeign - PaidToDateForeign - PaidTodayForeign
                                                 : null;
            }
        }


        

        protected override IEnumerable<IValidationResult> GetValidationResults(object businessObject, IEnumerable<string> propertyNames, bool shouldRunInBackground = true)
        {
            if (IsInEditTemplateMode && businessObject != null && businessObject is IPurchaseOrder)
            {
                // The shouldRunInBackground flag is not passed on this path.
                return GetValidationResultsOnEditTemplateMode(businessObject as IPurchaseOrder, propertyNames);
            }
            return base.GetValidationResults(businessObject, propertyNames, shouldRunInBackground);
        }
        #endregion

        #region IHasBusinessRules Members

        protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
        {
            IEnumerable<IUIBusinessRuleDescriptor> uiRules = base.GetRules(uiObjectType);

            // Borrows the validation rules defined for cash receipt event lines, keeping only
            // those on Amount and PaymentDetails.
            IEnumerable<IBusinessRuleDescriptor> busRules = Context.CreateService<ICashReceiptService>().GetValidationRules(typeof(ICashReceiptEventLine));
            IEnumerable<IUIBusinessRuleDescriptor> receiptRules = UIRuleConversion.ConvertBusRulesToUIRules(uiObjectType, busRules.Where(x => x.PropertyName == "Amount").Union(busRules.Where(x => x.PropertyName == "PaymentDetails")));

            // Union drops descriptors that appear in both sets.
            return uiRules.Union(receiptRules);
        }

        #endregion

        #region IUIPurchaseLinkAccountHelper Members
        public string BankAccountName { get; set; }

        public string ElectronicPaymentBankAccount { get; set; }

        public bool IsBankAccount { get; set; }

        public bool IsElectronicPayment { get; set; }

        public decimal CardChargeAmount
        {
            // Card charges are taken as the local paid-today amount.
            get { return PaidToday; }
        }

        IUIFinancialLine IUIPurchaseLinkAccountHelper.FreightLine
        {
            get
            {
                return FreightLine;
            }
        }

        decimal IUIPurchaseLinkAccountHelper.FreightAmount
        {
            get
            {
                return Freight;
            }
        }

        decimal IUIPurchaseLinkAccountHelper.PaidToday
        {
            get
            {
                return PaidToday;
            }
        }

        void IUIPurchaseLinkAccountHelper.SetFreightAccount(int? accountId)
        {
            // Without a freight line, the account id is ignored.
            if (FreightLine != null)
            {
                FreightLine.SetDefaultAccount(accountId);
            }
        }

        private bool _updateSupplierPaymentDetails;

        public bool UpdateSupplierPaymentDetails
        {
            get { return _updateSupplierPaymentDetails; }
            set { _updateSupplierPaymentDetails = value; }
        }
        #endregion

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // Order of the result: incoming rules, then converted freight-line rules, then the
            // PaidToday precision rule.
            var newUIRules = new List<IUIBusinessRuleDescriptor>();
            newUIRules.AddRange(uiRules);

            // In case the underlying rules had conversions to extend
            var uiPOLineBase = new UIPurchaseOrderFreightLine();
            // A new freight line is given this object's Context and ValidationService before its
            // rules are read.
            uiPOLineBase.SetContext(Context);
            uiPOLineBase.SetValidator(ValidationService);

            // Get the rules for the base class and convert to another type
            var fromUIPOLineBaseRules = uiPOLineBase.GetObjectRules();
            // Freight-line rules are re-targeted at this object's runtime type, with Amount passed
            // to the conversion.
            IEnumerable<IUIBusinessRuleDescriptor> toUIPOLineBaseRules =
                UIRuleConversion.ConvertUIRulesToNewType(typeof(UIPurchaseOrderFreightLine), GetType(),
                                                         fromUIPOLineBaseRules, "Amount");
            newUIRules.AddRange(toUIPOLineBaseRules);

            // Adds a precision rule with value 2 on PaidToday, matching the two-place rounding in
            // the setters.
            newUIRules.Add(new UIBusinessRuleDescriptor(GetType(), ObjectDescriber.GetName<UIPurchaseOrderPayment, decimal>(e => e.PaidToday), 
                "CommonBusinessRules.DecimalPrecision", "CommonBusinessRules.DecimalPrecision", new List<RuleParameter>{ new RuleParameter
                                                                        {
                                                                            Name = "",
                                                                            Value = "2"
                                                                        }}));
            return newUIRules;
        }
    }
}
