/*
 * Presents a purchase event as a payment in the UI, keeping a local and a foreign paid-today
 * figure in step with the event's exchange rate and deriving the balance due from them. Setting
 * the foreign figure rounds it to two places and, for foreign purchases, recomputes the local one;
 * exchange-rate changes and currency switches go through the same recalculation. Validation adds
 * the cash receipt service's Amount and PaymentDetails rules, the freight line's rules and a
 * two-place rule on PaidToday, and switches to template validation while IsInEditTemplateMode is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Accounting.ItemTracking;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.EventTemplates;
using VALNEVIK.Huxley.API.Services.Logging;
using VALNEVIK.Huxley.API.Services.Tax;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public partial class UIPurchaseEventPayment : UIPurchaseEvent, IUIEnterPurchasePaidToday, IUIPurchaseLinkAccountHelper
    {
        private decimal _paidTodayForeign;
        private bool _updateCustomerPaymentDetails;

        public UIPurchaseEventPayment(IPurchaseEvent purchaseEvent)
            : base(purchaseEvent)
        {
        }

        /// <summary>
        /// While true, GetValidationResults sends purchase events down the template validation path
        /// instead of the base one.
        /// </summary>
        public bool IsInEditTemplateMode { get; set; }

        private IPurchaseEventTemplateService PurchaseEventTemplateService
        {
            get { return Context.CreateService<IPurchaseEventTemplateService>(); }
        }

        [EnterPurchasesCloneTag(CloneTypes.EventOrder)]
        public decimal PaidToday { get; set; }
        
        [EnterPurchasesCloneTag(CloneTypes.EventOrder)]
        public decimal PaidTodayForeign
        {
            get
            {
                return _paidTodayForeign;
            }
            set
            {
                // Rounds half away from zero, so 10.005 is stored as 10.01; the recalculation
                // follows so PaidToday is based on the rounded value.
                _paidTodayForeign = Decimal.Round(value, 2, MidpointRounding.AwayFromZero);
                CalculatePaidTodayFromForeign();
            }
        }

        protected override void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            base.OnAfterCurrencyExchangeRate(oldExchangeRate, newExchangeRate);

            // A null old rate leaves PaidToday as it is; only a change from an existing rate
            // re-derives it from the foreign figure.
            if (oldExchangeRate.HasValue)
            {
                CalculatePaidTodayFromForeign();
            }
        }

        private void CalculatePaidTodayFromForeign()
        {
            if (!BusinessObject.IsForeignPurchase) { return; }

            // A null rate counts as 1 and the result is rounded to two places, so 10.01 foreign at
            // a rate of 2 gives 5.005, stored as 5.01. Local purchases return early and keep
            // PaidToday as entered.
            PaidToday = Decimal.Round(_paidTodayForeign / (BusinessObject.CurrencyExchangeRate ?? 1), 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>Updates paidToday amount based on the foreign scenarios</summary>
        /// <param name="wasForeignCurrency">Was in a scenario before currency swap</param>
        /// <param name="isForeignCurrency">Is in a scenario after currency swap</param>
        public void UpdatePaidToday(bool wasForeignCurrency, bool isForeignCurrency)
        {
            //switching from foreign to local only
            if (wasForeignCurrency && !isForeignCurrency)
            {
                // The foreign figure is captured before it is cleared, and PaidToday is assigned
                // last, because setting PaidTodayForeign runs the foreign-to-local recalculation,
                // which could otherwise overwrite PaidToday.
                decimal tempForeignCurrencyBalance = PaidTodayForeign;
                PaidTodayForeign = 0;
                PaidToday = tempForeignCurrencyBalance;
            }

            //switching from local to foreign only
            if (!wasForeignCurrency & isForeignCurrency)
            {
                // The local figure becomes the foreign amount; if the business object already
                // reports a foreign purchase, the setter then recomputes PaidToday, so 100 at a
                // rate of 0.5 gives a PaidToday of 200.
                PaidTodayForeign = PaidToday;
            }

            //foreign remains
            if (wasForeignCurrency & isForeignCurrency)
            {
                // Both states are foreign, so only the local figure is re-derived at the current
                // rate.
                CalculatePaidTodayFromForeign();
            }
        }

        [MultiCurrencyAmountMapping("Amount")]
        public override decimal BalanceDue
        {
            get
            {
                // Local purchases subtract both payments from the amount directly; foreign ones
                // convert the foreign balance, e.g. 80 at a rate of 0.8 gives 100 before
                // RoundLocalCurrency. A null rate counts as 1 and a null foreign balance as 0.
                if (!BusinessObject.IsForeignPurchase)
                {
                    return Amount.Value - PaidToDate - PaidToday;
                }

                return RoundingUtility.RoundLocalCurrency
                               (((BalanceDueForeign.GetValueOrDefault())
                                / (CurrencyExchangeRate.GetValueOrDefault(1))));
            }
        }

        public override decimal? BalanceDueForeign
        {
            get 
            {
                if (!BusinessObject.IsForeignPurchase)
                {
                    return null;
                }

                decimal? tempBalancePointer;
                decimal currentPaidToday = PaidTodayForeign;

                // Amount less earlier payments less today's payment, all in foreign currency, e.g.
                // 150 - 50 - 20 = 80; local purchases get null above instead.
                tempBalancePointer = (AmountForeign) - (PaidToDateForeign);

                tempBalancePointer = tempBalancePointer - (currentPaidToday);

                return tempBalancePointer;
            }
        }

        protected override IEnumerable<IValidationResult> GetValidationResults(object businessObject, IEnumerable<string> propertyNames, bool shouldRunInBackground = true)
        {
            // Template mode applies only to purchase events; any other object, or the mode being
            // off, uses the base validation with the background flag passed on.
            if (IsInEditTemplateMode && businessObject != null && businessObject is IPurchaseEvent)
            {
                return GetValidationResultsOnEditTemplateMode(businessObject as IPurchaseEvent, propertyNames);
            }
            return base.GetValidationResults(businessObject, propertyNames, shouldRunInBackground);
        }

        protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
        {
            var uiObjectRules = base.GetRules(uiObjectType);

            // Rules are borrowed from the cash receipt service's line type, keeping only those on
            // Amount and PaymentDetails, then converted to UI rules for uiObjectType; Union drops
            // any that equal a base rule.
            IValidator service = Context.CreateService<ICashReceiptService>();

            //get Payment rules
            var paymentRules = service.GetValidationRules(typeof(ICashReceiptEventLine));
            
            
            //return the ones we're interested in
            IEnumerable<IBusinessRuleDescriptor> extensionRules = paymentRules.Where(x => x.PropertyName == ObjectDescriber.GetName<ICashReceiptEventLine, decimal>(f => f.Amount));
            extensionRules = extensionRules.Union(paymentRules.Where(x => x.PropertyName == ObjectDescriber.GetName<ICashReceiptEventLine, string>(f => f.PaymentDetails)));

            var uIExtensionRules = UIRuleConversion.ConvertBusRulesToUIRules(uiObjectType, extensionRules);

            return uiObjectRules.Union(uIExtensionRules);

        }

        //Purchase-specific
        
        public IPurchaseOrder ConvertedFromOrder { get; set; }

        public IPurchaseQuote ConvertedFromQuote { get; set; }

        public bool IsBankAccount { get; set; }

        public bool IsElectronicPayment { get; set; }

        /// <summary>
        /// Returns the local PaidToday figure, not the foreign one.
        /// </summary>
        public decimal CardChargeAmount { 
            get
            {
                return PaidToday;
            }
        }

        public bool UpdateCustomerPaymentDetails
        {
            get 
            {
                return this._updateCustomerPaymentDetails;
            }
            set
            {
                this._updateCustomerPaymentDetails = value;
            }
        }

        //IUIPurchaseLinkAccountHelper
        IUIFinancialLine IUIPurchaseLinkAccountHelper.FreightLine
        {
            get{ return FreightLine; }
        }

        [MultiCurrencyAmountMapping(typeof(UIPurchaseEventFreightLine), "Amount")]
        decimal IUIPurchaseLinkAccountHelper.FreightAmount { get { return Freight; } }

        decimal IUIPurchaseLinkAccountHelper.PaidToday { get { return PaidToday; } }

        void IUIPurchaseLinkAccountHelper.SetFreightAccount(int? accountId)
        {
            // Does nothing when there is no freight line, so the account id is not kept for one
            // added later.
            if (FreightLine != null)
            {
                FreightLine.SetDefaultAccount(accountId);
            }
        }

        
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var result = new List<IUIBusinessRuleDescriptor>();
            result.AddRange(uiRules);

            // A temporary freight line gets this payment's context and validator before its rules
            // are read; ConvertUIRulesToNewType then moves those rules onto this payment's type,
            // given the name Amount.
            var line = new UIPurchaseEventFreightLine();
            line.SetContext( Context );
            line.SetValidator( ValidationService );
            IEnumerable<IUIBusinessRuleDescriptor> freightRules = 
                                                   line.GetObjectRules();

            IEnumerable<IUIBusinessRuleDescriptor> convertedFreightRules = 
                                                   UIRuleConversion.ConvertUIRulesToNewType( typeof(UIPurchaseEventFreightLine),
                                                                                             GetType(),
                                                                                             freightRules,
                                                                                             "Amount" );

            result.AddRange(convertedFreightRules);

            // Limits PaidToday to two decimal places, matching the rounding used when it is
            // derived from the foreign figure.
            result.Add(new UIBusinessRuleDescriptor
                (GetType(), ObjectDescriber.GetName<UIPurchaseEventPayment, decimal>(e => e.PaidToday),
                 "CommonBusinessRules.DecimalPrecision", "CommonBusinessRules.DecimalPrecision", new List<RuleParameter> { new RuleParameter() { Name = String.Empty, Value = "2" } }));
            return result;
        }
    }
}
