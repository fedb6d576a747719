/*
 * Wraps a foreign currency entity so the manual exchange rate can be edited, builds display hints
 * for converting between this currency and the company's local one, and holds the ledger accounts
 * chosen for the currency's receivable and payable options. Nine selection flags each pair with
 * one account, and switching a flag off clears that account. Validation then requires an account
 * only for flags that are set, while the two bank accounts are always required, both in
 * ExtendUIValidationResults and through ForeignKeyRequired rules added in ExtendUIRules. The flags
 * and accounts live on this object, not on the business object.
 */
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace

namespace VALNEVIK.Huxley.UI.Model.Facades.Currency {
    using System.Text;
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Framework.BusinessRules;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Model.Interfaces;
    using VALNEVIK.Huxley.UI.Resources;
    using VALNEVIK.Huxley.UI.Utilities;

    public class UIForeignCurrency : UIEntity<ICurrency>, IUICurrencyWithFormat {
        /// <summary>
        /// Backing fields for the nine IsSelected flags; each setter below writes one and may clear
        /// its paired account.
        /// </summary>
        private bool _isSelectedReceivableFreightOnInvoices;
        private bool _isSelectedReceivableTrackDeposits;
        private bool _isSelectedReceivableGiveDiscounts;
        private bool _isSelectedReceivableLatePayment;
        private bool _isSelectedPayableItemWithoutSupplierBill;
        private bool _isSelectedPayableFreight;
        private bool _isSelectedPayableDepositsToSuppliers;
        private bool _isSelectedPayableDiscounts;
        private bool _isSelectedPayableLateCharges;

        public UIForeignCurrency(ICurrency currency) : base(currency) { }

        /// <summary>
        /// The UI name differs from the business property, so the attribute names
        /// ManualExchangeRate as the property this one edits; reads and writes go straight to the
        /// business object.
        /// </summary>
        [BusinessEntityPropertyMapping("ManualExchangeRate")]
        public decimal ExchangeRate {
            get {
                return BusinessObject.ManualExchangeRate;
            }
            set {
                BusinessObject.ManualExchangeRate = value;
            }
        }

        public bool IsLocalConversion { get; set; }

        /// <summary>
        /// Built from the currency code and three resource strings; for example, code EUR with
        /// resources giving '$', '.' and '=' yields 'EUR $1.00 =:'.
        /// </summary>
        public string ConversionHintLabelToForeign {
            get {
                return string.Format("{0} {1}1{2}00 {3}:", BusinessObject.Code, Languages.CurrencyDetail_DefaultCurrencySymbol, Languages.CurrencyDetail_DefaultDecimalSymbol, Languages.EqualsString);
            }
        }

        /// <summary>
        /// Reads the company's local currency format on every call and joins its code, the local
        /// currency description, its symbol, a literal '1.00', the equals word and a colon; unlike
        /// the foreign label, the decimal point here does not come from resources.
        /// </summary>
        public string ConversionHintLabelToLocal {
            get {
                var compFormat = new UICurrencyFormat(Context.CompanySettings.LocalCurrencyFormat);
                var hint = new StringBuilder(compFormat.Code);
                hint.Append(" ");
                hint.Append(Languages.Currency_LocalCurrencyDescription);
                hint.Append(" ");
                hint.Append(compFormat.Symbol);
                hint.Append("1.00 ");
                hint.Append(Languages.EqualsString);
                hint.Append(":");
                return hint.ToString();
            }
        }

        /// <summary>
        /// Builds a summary amount for this currency's Id that carries ExchangeRate, and returns
        /// its ToString as the hint text.
        /// </summary>
        public string ConversionHintValueToForeign
        {
            get
            {
                decimal exchangeRateInverse = decimal.Zero;

                if (ExchangeRate != decimal.Zero)
                {
                    exchangeRateInverse = ExchangeRate;
                }

                var result = new UISummaryAmount(Context, Id, ExchangeRate, exchangeRateInverse, exchangeRateInverse);
                return result.ToString();
            }
        }

        /// <summary>
        /// Passes no Id and no currency, only the rate, and any exception from building or
        /// formatting the amount is caught, so the hint becomes an empty string instead of
        /// propagating.
        /// </summary>
        public string ConversionHintValueToLocal {
            get {
                try {
                    var result = new UISummaryAmount(Context, null, null, ExchangeRate, ExchangeRate);
                    return result.ToString();
                } catch {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Formats a fixed sample of -123456789.00 with C2 through this currency's own format by
        /// wrapping the same business object in a new UICurrency; a fresh summary amount and
        /// formatter are built on each read.
        /// </summary>
        public string NegativeAmountHint {
            get {
                var summaryAmount = BuildUIObject<IAmount, UISummaryAmount>();
                summaryAmount.SetInitialValues(new UICurrency(BusinessObject), null, -123456789.00M, -123456789.00M);
                return new CurrencyFormatter().Format("C2", summaryAmount, null);
            }
        }

        /// <summary>
        /// Same as NegativeAmountHint, but with the sample +123456789.00.
        /// </summary>
        public string PositiveAmountHint
        {
            get
            {
                var summaryAmount = BuildUIObject<IAmount, UISummaryAmount>();
                summaryAmount.SetInitialValues(new UICurrency(BusinessObject), null, 123456789.00M, 123456789.00M);
                return new CurrencyFormatter().Format("C2", summaryAmount, null);
            }
        }

        #region Selection model accessors

        /// <summary>
        /// Accounts chosen for this currency. Nine of them pair with an IsSelected flag below; the
        /// two tracking accounts and the two bank accounts have no flag, and the bank accounts are
        /// required in every case.
        /// </summary>
        public UIAccount AssetAccountForTrackingReceivables { get; set; }
        public UIAccount BankAccountForCustomerReceipts { get; set; }
        public UIAccount IncomeAccountForChargingFreight { get; set; }
        public UIAccount LiabilityAccountForTakingDeposits { get; set; }
        public UIAccount ExpenseAccountForGivingDiscounts { get; set; }
        public UIAccount IncomeAccountForTakingLateCharges { get; set; }
        public UIAccount LiabilityAccountForTrackingPayables { get; set; }
        public UIAccount BankAccountForPayingBills { get; set; }
        public UIAccount LiabilityAccountForItemReceipts { get; set; }
        public UIAccount ExpenseAccountForPayingFreight { get; set; }
        public UIAccount AssetAccountForGivingDeposits { get; set; }
        public UIAccount ExpenseAccountForTakingDiscounts { get; set; }
        public UIAccount ExpenseAccountForPayingLateCharges { get; set; }



        /// <summary>
        /// Switching a flag off nulls its paired account, so a deselected option never keeps an old
        /// account; switching it on leaves the account as it was, and validation reports an error
        /// until one is set. The other eight flags follow the same pattern.
        /// </summary>
        public bool IsSelectedReceivableFreightOnInvoices {
            get { return _isSelectedReceivableFreightOnInvoices; }
            set
            {
                _isSelectedReceivableFreightOnInvoices = value;
                if (!value)
                {
                    IncomeAccountForChargingFreight = null;
                }
            }
        }
        public bool IsSelectedReceivableTrackDeposits {
            get { return _isSelectedReceivableTrackDeposits; }
            set
            {
                _isSelectedReceivableTrackDeposits = value;
                if (!value)
                {
                    LiabilityAccountForTakingDeposits = null;
                }
            }
        }

        public bool IsSelectedReceivableGiveDiscounts {
            get { return _isSelectedReceivableGiveDiscounts; }
            set
            {
                _isSelectedReceivableGiveDiscounts = value;
                if (!value)
                {
                    ExpenseAccountForGivingDiscounts = null;
                }
            }
        }
        public bool IsSelectedReceivableLatePayment {
            get { return _isSelectedReceivableLatePayment; }
            set
            {
                _isSelectedReceivableLatePayment = value;
                if (!value)
                {
                    IncomeAccountForTakingLateCharges = null;
                }
            }
        }

        /// <summary>
        /// The payable-side flags start here; like the receivable ones, each clears only its own
        /// account.
        /// </summary>
        public bool IsSelectedPayableItemWithoutSupplierBill {
            get { return _isSelectedPayableItemWithoutSupplierBill; }
            set
            {
                _isSelectedPayableItemWithoutSupplierBill = value;
                if (!value)
                {
                    LiabilityAccountForItemReceipts = null;
                }
            }
        }

        public bool IsSelectedPayableFreight {
            get { return _isSelectedPayableFreight; }
            set
            {
                _isSelectedPayableFreight = value;
                if (!value)
                {
                    ExpenseAccountForPayingFreight = null;
                }
            }
        }

        public bool IsSelectedPayableDepositsToSuppliers {
            get { return _isSelectedPayableDepositsToSuppliers; }
            set
            {
                _isSelectedPayableDepositsToSuppliers = value;
                if (!value)
                {
                    AssetAccountForGivingDeposits = null;
                }
            }
        }

        public bool IsSelectedPayableDiscounts {
            get { return _isSelectedPayableDiscounts; }
            set
            {
                _isSelectedPayableDiscounts = value;
                if (!value)
                {
                    ExpenseAccountForTakingDiscounts = null;
                }
            }
        }
        public bool IsSelectedPayableLateCharges {
            get { return _isSelectedPayableLateCharges; }
            set
            {
                _isSelectedPayableLateCharges = value;
                if (!value)
                {
                    ExpenseAccountForPayingLateCharges = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// A null or empty wrappedPropertyName validates every account, while a property name
        /// limits the checks to that one account, so any other name adds nothing beyond the base
        /// results. Each failure is an Error keyed to the account's property name.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {

            // Copying the base results into a new list lets the checks below append to it.
            var validationResults =
                new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            // Payable options: each account is required only while its flag is set.
            if (string.IsNullOrEmpty(wrappedPropertyName) ||
                wrappedPropertyName == "AssetAccountForGivingDeposits")
            {
                if (IsSelectedPayableDepositsToSuppliers &&
                    AssetAccountForGivingDeposits == null)
                {
                    validationResults.Add(new UIValidationResult(this,
                        "AssetAccountForGivingDeposits",
                        Severity.Error,
                        UIValidationCode.MissingAssetAccountWhenTakingThemForARegion));
                }
            }

            if (string.IsNullOrEmpty(wrappedPropertyName) ||
                wrappedPropertyName == "LiabilityAccountForItemReceipts")
            {
                if (IsSelectedPayableItemWithoutSupplierBill &&
                    LiabilityAccountForItemReceipts == null)
                {
                    validationResults.Add(new UIValidationResult(this,
                        "LiabilityAccountForItemReceipts",
                        Severity.Error,
                        UIValidationCode.MissingLiabilityAccountWhenTakingItemsWithoutSuppliersBillsForARegion));
                }
            }

            if (string.IsNullOrEmpty(wrappedPropertyName) ||
                wrappedPropertyName == "ExpenseAccountForPayingFreight")
            {
                if (IsSelectedPayableFreight &&
                    ExpenseAccountForPayingFreight == null)
                {
                    validationResults.Add(new UIValidationResult(this,
                        "ExpenseAccountForPayingFreight",
                        Severity.Error,
                        UIValidationCode.MissingExpenseAccountWhenTakingFreightFromSuppliersForARegion));
                }
            }

            if (string.IsNullOrEmpty(wrappedPropertyName) ||
                wrappedPropertyName == "ExpenseAccountForTakingDiscounts")
            {
                if (IsSelectedPayableDiscounts &&
                    ExpenseAccountForTakingDiscounts == null)
                {
                    validationResults.Add(new UIValidationResult(this,
                        "ExpenseAccountForTakingDiscounts",
                        Severity.Error,
                        UIValidationCode.MissingExpenseAccountWhenTakingDiscountsFromSuppliersForARegion));
                }
            }

            if (string.IsNullOrEmpty(wrappedPropertyName) ||
                wrappedPropertyName == "ExpenseAccountForPayingLateCharges")
            {
                if (IsSelectedPayableLateCharges &&
                    ExpenseAccountForPayingLateCharges == null)
                {
                    validationResults.Add(new UIValidationResult(this,
                        "ExpenseAccountForPayingLateCharges",
                        Severity.Error,
                        UIValidationCode.MissingExpenseAccountWhenTakingLateChargesFromSuppliersForARegion));
                }
            }

            // The bank accounts have no flag, so a missing one is an error whenever it is checked.
            if (string.IsNullOrEmpty(wrappedPropertyName) ||
                wrappedPropertyName == "BankAccountForPayingBills")
            {
                if (BankAccountForPayingBills == null)
                {
                    validationResults.Add(new UIValidationResult(this,
                        "BankAccountForPayingBills",
                        Severity.Error,
                        UIValidationCode.MissingBankAccountDefinedWhenPayingBillsInAForeignCurrency));
                }

            }

            if (string.IsNullOrEmpty(wrappedPropertyName) ||
                wrappedPropertyName == "BankAccountForCustomerReceipts")
            {
                if (BankAccountForCustomerReceipts == null)
                {
                    validationResults.Add(new UIValidationResult(this,
                        "BankAccountForCustomerReceipts",
                        Severity.Error,
                        UIValidationCode.MissingBankAccountDefinedWhenTakingCustomerReceiptsInAForeignCurrency));
                }

            }

            // Receivable options, checked the same way as the payable ones above.
            if (string.IsNullOrEmpty(wrappedPropertyName) ||
                wrappedPropertyName == "IncomeAccountForChargingFreight")
            {
                if (IsSelectedReceivableFreightOnInvoices &&
                    IncomeAccountForChargingFreight == null)
                {
                    validationResults.Add(new UIValidationResult(this,
                        "IncomeAccountForChargingFreight",
                        Severity.Error,
                        UIValidationCode.MissingChargeFreightIncomeAccountWhenTrackingReceivablesforARegion));
                }
            }

            if (string.IsNullOrEmpty(wrappedPropertyName) ||
                wrappedPropertyName == "LiabilityAccountForTakingDeposits")
            {
                if (IsSelectedReceivableTrackDeposits &&
                    LiabilityAccountForTakingDeposits == null)
                {
                    validationResults.Add(new UIValidationResult(this,
                        "LiabilityAccountForTakingDeposits",
                        Severity.Error,
                        UIValidationCode.MissingLiabilityAccountWhenTakingDepositsForARegion));
                }
            }

            if (string.IsNullOrEmpty(wrappedPropertyName) ||
                wrappedPropertyName == "ExpenseAccountForGivingDiscounts")
            {
                if (IsSelectedReceivableGiveDiscounts &&
                    ExpenseAccountForGivingDiscounts == null)
                {
                    validationResults.Add(new UIValidationResult(this,
                        "ExpenseAccountForGivingDiscounts",
                        Severity.Error,
                        UIValidationCode.MissingExpenseAccountWhenGivingDiscountsForARegion));
                }
            }

            if (string.IsNullOrEmpty(wrappedPropertyName) ||
                wrappedPropertyName == "IncomeAccountForTakingLateCharges")
            {
                if (IsSelectedReceivableLatePayment &&
                    IncomeAccountForTakingLateCharges == null)
                {
                    validationResults.Add(new UIValidationResult(this,
                        "IncomeAccountForTakingLateCharges",
                        Severity.Error,
                        UIValidationCode.MissingIncomeAccountWhenTakingLateChargesForARegion));
                }
            }

            // Of the thirteen account properties, AssetAccountForTrackingReceivables and
            // LiabilityAccountForTrackingPayables are the only ones without a check in this
            // method.
            return validationResults;
        }

        /// <summary>
        /// Appends ForeignKeyRequired rule descriptors for the two bank accounts to whatever the
        /// base returns; the base result may be null, and then only these two rules are returned.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var additionalRules = base.ExtendUIRules(uiRules);
            var rules = new List<IUIBusinessRuleDescriptor>();

            if (additionalRules != null)
            {
                rules.AddRange(additionalRules);
            }

            // Each descriptor carries a single default RuleParameter, and the rule name string is
            // passed twice.
            rules.Add(new UIBusinessRuleDescriptor(GetType(),
                    "BankAccountForCustomerReceipts",
                    "CommonBusinessRules.ForeignKeyRequired",
                    "CommonBusinessRules.ForeignKeyRequired",
                    new List<RuleParameter>
                    {
                        default(RuleParameter)
                    }));

            rules.Add(new UIBusinessRuleDescriptor(GetType(),
                   "BankAccountForPayingBills",
                   "CommonBusinessRules.ForeignKeyRequired",
                   "CommonBusinessRules.ForeignKeyRequired",
                   new List<RuleParameter>
                    {
                        default(RuleParameter)
                    }));

            return rules;
        }
    }
}
