/*
 * Wraps a bank feed rule business object for the UI. Most properties pass straight through to it,
 * and it adds display values, cached child wrappers and validation. Card and category lookups are
 * built lazily from the business object's ids and dropped when the id no longer matches. The
 * account, allocation and condition wrappers are built once and reused. Setting Card also
 * recomputes TaxablePaymentsReporting from the rule type and the card's cash payment extras.
 * Allocation percentages and the summary/advanced split both come from the allocation list, and
 * they feed the extra validation errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VALNEVIK.Huxley.API.Attributes;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.BankFeeds;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    /// <summary>
    /// Every property reads and writes the wrapped IBankFeedRule through BusinessObject, so edits
    /// land on the wrapped rule at once; the private fields only cache UI wrappers built from it.
    /// </summary>
    public class UIBankFeedRule : UIEntity<IBankFeedRule>
    {
        public UIBankFeedRule(IBankFeedRule rule)
            : base(rule)
        {
        }

        public string Name
        {
            get
            {
                return BusinessObject.Name;
            }
            set
            {
                BusinessObject.Name = value;
            }
        }

        public BankFeedRuleType BankFeedRuleType
        {
            get
            {
                return BusinessObject.BankFeedRuleType;
            }
            set
            {
                BusinessObject.BankFeedRuleType = value;
            }
        }

        public string BankFeedRuleTypeDisplay
        {
            get
            {
                // Uses the product-profile text when a Context is attached, and falls back to the
                // overload without a profile when there is none.
                return Context != null ? BankFeedRuleType.GetLocalisedText(Context.ProductProfile) : BankFeedRuleType.GetLocalisedText();
            }
        }

        public string Memo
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

        private UICardLookup _card;
        [BusinessEntityPropertyMapping("CardId")]
        public UICardLookup Card
        {
            get
            {
                // Refresh lookup if business object property does not match lookup Id
                if (_card != null && _card.Id != BusinessObject.CardId)
                {
                    _card = null;
                }

                // Together with the mismatch check above, this means that changing CardId directly
                // on the business object makes the next read build a fresh lookup instead of
                // returning the stale card.
                return _card ?? (_card = BuildLookup<UICardLookup, Presentation.API.PresentationEntities.ICardLookup>(BusinessObject.CardId));
            }
            set
            {
                // The field is stored before the id is written, so after the write the getter's
                // mismatch check sees equal ids and keeps this same instance.
                _card = value;

                if (value != null)
                {
                    var cardId = value.Id;

                    // CardId must be written before TaxablePaymentsReporting is assigned below,
                    // because that setter ignores non-null values while CardId has no value.
                    BusinessObject.CardId = cardId;

                    // Only payment rules carry a reporting value; every other rule type clears it.
                    if (BankFeedRuleType == BankFeedRuleType.Payment)
                    {
                        // When the lookup fails or returns nothing, no reporting value is taken
                        // from the card extras.
                        var cardExtrasFound = this.Context.TryGetLookupObjectWithRefresh<Presentation.API.PresentationEntities.ICashPaymentCardExtras>(cardId, out var cardExtras);

                        var taxablePaymentsReporting = cardExtrasFound ? cardExtras?.TaxablePaymentsReporting : null;

                        //If this card is not reportable set Tax Reporting default to N.
                        if (!taxablePaymentsReporting.HasValue && _card.Type == Huxley.API.Entities.CardType.ClientCash)
                        {
                            TaxablePaymentsReporting = false;
                        }
                        else
                        {
                            TaxablePaymentsReporting = taxablePaymentsReporting;
                        }                       
                    }
                    else
                    {
                        TaxablePaymentsReporting = null;
                    }
                }
                else
                {
                    // Clearing the card also clears the reporting flag; null passes the reporting
                    // setter whatever CardId holds.
                    BusinessObject.CardId = null;
                    TaxablePaymentsReporting = null;
                }
            }
        }

        /// <summary>
        /// Plain mirror of the business id, used by the reporting setter and the summary checks
        /// without building a lookup.
        /// </summary>
        public int? CardId => BusinessObject.CardId;

        private UICategoryLookup _category;
        [BusinessEntityPropertyMapping("CategoryId")]
        public UICategoryLookup Category
        {
            get
            {
                // Refresh lookup if business object property does not match lookup Id
                if (_category != null && _category.Id != BusinessObject.CategoryId)
                {
                    _category = null;
                }

                // Same lazy rebuild as Card: a cached category whose Id differs from CategoryId is
                // discarded above.
                return _category ?? (_category = BuildLookup<UICategoryLookup, Presentation.API.PresentationEntities.ICategoryLookup>(BusinessObject.CategoryId));
            }
            set
            {
                _category = value;

                if (value != null)
                {
                    BusinessObject.CategoryId = value.Id;
                }
                else
                {
                    BusinessObject.CategoryId = null;
                }
            }
        }

        public int? CategoryId => BusinessObject.CategoryId;

        public bool IsActive
        {
            get
            {
                return BusinessObject.IsActive;
            }
            set
            {
                BusinessObject.IsActive = value;
            }
        }

        /// <summary>
        /// Inverse view of IsActive, mapped to the same IsActive business property, so both UI
        /// properties share one stored flag.
        /// </summary>
        [BusinessEntityPropertyMapping("IsActive")]
        public bool IsInActive
        {
            get
            {
                return !IsActive;
            }
            set
            {
                IsActive = !value;
            }
        }

        public int Priority
        {
            get
            {
                return BusinessObject.Priority;
            }
            set
            {
                BusinessObject.Priority = value;
            }
        }

        /// <summary>
        /// This setter is required for the Taxable Payments Refresh view button to work.
        /// The view state of the rule must still be updated after the payment has been alloocated to a card.
        /// </summary>
        public bool? TaxablePaymentsReporting
        {
            get
            {
                return BusinessObject.TaxablePaymentsReporting;
            }
            set
            {
                // A non-null value is stored only while a card is set, and null is always stored.
                // Example: with CardId null, assigning true leaves the stored value unchanged.
                if (CardId.HasValue || value.HasValue == false)
                {
                    BusinessObject.TaxablePaymentsReporting = value;
                }                
            }
        }

        public bool ApplyToAllAccounts
        {
            get
            {
                return BusinessObject.ApplyToAllAccounts;
            }
            set
            {
                BusinessObject.ApplyToAllAccounts = value;
            }
        }

        /// <summary>
        /// Combo box positions: index 0 means all accounts, index 1 means a single account.
        /// </summary>
        private const int ApplyToAllAccountComboIndex = 0;
        private const int ApplyToSingleAccountComboIndex = 1;
        public int ApplyToAllAccountsIndex
        {
            get
            {
                return ApplyToAllAccounts ? ApplyToAllAccountComboIndex : ApplyToSingleAccountComboIndex;
            }
            set
            {
                // Any index other than 0, including 1 or an out-of-range value such as -1, sets
                // ApplyToAllAccounts to false.
                ApplyToAllAccounts = value == ApplyToAllAccountComboIndex;
            }
        }

        private UIBankFeedRuleAccount _bankFeedRuleAccount;
        public UIBankFeedRuleAccount BankFeedRuleAccount
        {
            get
            {
                if (_bankFeedRuleAccount == null)
                {
                    // Single() needs exactly one rule account; an empty or multi-item collection
                    // throws InvalidOperationException. The wrapper is then cached, so later
                    // collection changes are not reflected.
                    var account = BusinessObject.BankFeedRuleAccounts.Single();

                    _bankFeedRuleAccount = BuildUIObject<IBankFeedRuleAccount, UIBankFeedRuleAccount>(account);
                }

                return _bankFeedRuleAccount;
            }
        }

        // This property was created as 'First()' would fail if the collection did not contain any entities. 
        // This occurs when the db record is first created. Also, the 'Account Name' column in the Grid will
        // be empty.
        public string BankFeedRuleAccountDisplay
        {
            get
            {
                var ruleAccountString = "";
                if (ApplyToAllAccounts)
                {
                    ruleAccountString = Languages.BankFeeds_Rule_ApplyToAllAccounts;
                }
                else
                {
                    var account = BusinessObject.BankFeedRuleAccounts.FirstOrDefault();

                    if (account != null)
                    {
                        ruleAccountString = account.Account.AccountName;
                    }
                }

                return ruleAccountString;
            }
        }

        private UIBankFeedRuleAllocationList _bankFeedRuleAllocationList;
        public UIBankFeedRuleAllocationList BankFeedRuleAllocationList
        {
            get
            {
                if (_bankFeedRuleAllocationList == null)
                {
                    // Built once from the business allocations and reused; this same instance
                    // backs FirstRuleAllocation, the percentage totals and the summary checks.
                    _bankFeedRuleAllocationList = BuildUIObject<IBankFeedRuleAllocation, UIBankFeedRuleAllocationList>(BusinessObject.BankFeedRuleAllocations);
                }

                return _bankFeedRuleAllocationList;
            }
        }

        private UIBankFeedRuleAllocation FirstRuleAllocation
        {
            // Picks the allocation whose LineNumber is 1, not the first in list order, and yields
            // null when there is no such line. It is re-evaluated on every access.
            get { return BankFeedRuleAllocationList.FirstOrDefault(a => a.LineNumber == 1); }
        }

        [BusinessEntityPropertyMapping(typeof(UIBankFeedRuleAllocation), "AccountLookup")]
        public UIAccountLookup FirstRuleAllocationAccountLookup
        {
            get
            {
                if (FirstRuleAllocation == null)
                {
                    return null;
                }
                return FirstRuleAllocation.AccountLookup;
            }
            set
            {
                // Setting a value while no line-1 allocation exists is silently ignored.
                if (FirstRuleAllocation != null)
                {
                    FirstRuleAllocation.AccountLookup = value;
                }
            }
        }

        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            // Mappings typed to UIBankFeedRuleAllocation resolve to the line-1 allocation, which
            // matches FirstRuleAllocationAccountLookup and AdvancedPercentageTotalBlinky;
            // condition-typed and other mappings go to the base.
            if (mapping != null && mapping.MappedType == typeof(UIBankFeedRuleAllocation))
            {
                return FirstRuleAllocation;
            }

            return base.GetObjectByMapping(mapping);
        }

        public UIJobLookup FirstRuleAllocationJobLookup
        {
            get
            {
                if (FirstRuleAllocation == null)
                {
                    return null;
                }
                return FirstRuleAllocation.JobLookup;
            }
            set
            {
                if (FirstRuleAllocation != null)
                {
                    FirstRuleAllocation.JobLookup = value;
                }
            }
        }

        public decimal AllocationRemainder
        {
            get
            {
                // Example: allocations of 60 and 25 percent give 85 allocated and a remainder of
                // 15.
                return 100 - PercentageAllocated;
            }
        }

        public decimal PercentageAllocated
        {
            get
            {
                // If any allocation is not a percentage, the rule counts as fully allocated (100).
                // An empty list passes All and sums to 0, which leaves a remainder of 100.
                if (!BankFeedRuleAllocationList.All(a => a.AllocationType == BankFeedRuleAllocationType.ValueAsPercentage))
                {
                    return 100;
                }

                return BankFeedRuleAllocationList.Sum(a => a.AllocationValue);
            }
        }

        [BusinessEntityPropertyMapping(typeof(UIBankFeedRuleCondition), "CriteriaValue", 0)]
        public string BankFeedRuleConditionExactCriteriaValue
        {
            get
            {
                if (BankFeedRuleConditionExact != null)
                {
                    return BankFeedRuleConditionExact.CriteriaValue;
                }

                // Gives an empty string rather than null when no matching condition exists; the
                // other two criteria getters do the same.
                return "";
            }
            set
            {
                BankFeedRuleConditionExact.CriteriaValue = value;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UIBankFeedRuleCondition), "CriteriaValue", 0)]
        public string BankFeedRuleConditionContainsOneOfManyCriteriaValue
        {
            get
            {
                if (BankFeedRuleConditionContainsOneOfMany != null)
                {
                    return BankFeedRuleConditionContainsOneOfMany.CriteriaValue;
                }

                return "";
            }
            set
            {
                BankFeedRuleConditionContainsOneOfMany.CriteriaValue = value;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UIBankFeedRuleCondition), "CriteriaValue", 0)]
        public string BankFeedRuleAmountConditionCriteriaValue
        {
            get
            {
                if (BankFeedRuleAmountCondition != null)
                {
                    return BankFeedRuleAmountCondition.CriteriaValue;
                }

                return "";
            }
            set
            {
                BankFeedRuleAmountCondition.CriteriaValue = value;

                // Unlike the other two criteria setters, this one raises a UI change notification
                // for its own name after writing.
                InvokeUIPropertyChanged(nameof(BankFeedRuleAmountConditionCriteriaValue));
            }
        }

        /// <summary>
        /// Each condition is the first list entry matching both field and match type, cached on its
        /// first hit. A null result is not cached, so the search repeats until a match exists. The
        /// amount condition uses the Amount field with ContainsOneOfMany.
        /// </summary>
        public UIBankFeedRuleCondition BankFeedRuleConditionExact => _bankFeedRuleConditionExact ??
            (_bankFeedRuleConditionExact = BankFeedRuleConditionList.FirstOrDefault(c => c.CriteriaField == BankFeedRuleCriteriaField.StatementDescription && c.CriteriaMatch == BankFeedRuleCriteriaMatch.Exact));

        public UIBankFeedRuleCondition BankFeedRuleConditionContainsOneOfMany => _bankFeedRuleConditionContainsOneOfMany ??
            (_bankFeedRuleConditionContainsOneOfMany = BankFeedRuleConditionList.FirstOrDefault(c => c.CriteriaField == BankFeedRuleCriteriaField.StatementDescription && c.CriteriaMatch == BankFeedRuleCriteriaMatch.ContainsOneOfMany));

        public UIBankFeedRuleCondition BankFeedRuleAmountCondition => _bankFeedRuleAmountCondition ??
            (_bankFeedRuleAmountCondition = BankFeedRuleConditionList.FirstOrDefault(c => c.CriteriaField == BankFeedRuleCriteriaField.Amount && c.CriteriaMatch == BankFeedRuleCriteriaMatch.ContainsOneOfMany));

        private UIBankFeedRuleCondition _bankFeedRuleConditionContainsOneOfMany;
        private UIBankFeedRuleCondition _bankFeedRuleAmountCondition;
        private UIBankFeedRuleCondition _bankFeedRuleConditionExact;
        private UIBankFeedRuleConditionList _bankFeedRuleConditionList;

        public UIBankFeedRuleConditionList BankFeedRuleConditionList
        {
            get
            {
                if (_bankFeedRuleConditionList == null)
                {
                    // Built once from the business conditions; all three condition properties
                    // search this same instance.
                    _bankFeedRuleConditionList = BuildUIObject<IBankFeedRuleCondition, UIBankFeedRuleConditionList>(BusinessObject.BankFeedRuleConditions);
                }
                return _bankFeedRuleConditionList;
            }
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results,
                                                                                      string wrappedPropertyName)
        {
            // Base results are copied into a new list so rule-level errors can be appended to it.
            var uiValidationResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            if (IsAdvancedRule && !IsTotalPercentage100)
            {
                // Reported against AdvancedPercentageTotalBlinky, whose getter always returns an
                // empty string.
                uiValidationResults.Add(new UIValidationResult(this, "AdvancedPercentageTotalBlinky", Severity.Error, UIValidationCode.BankFeedRuleAdvancedTotalPercentageNot100));
            }

            // Fires only when all three conditions exist and all three values are blank or
            // whitespace; each of the three fields then gets the same error. If any condition is
            // absent, nothing is added.
            if (BankFeedRuleConditionExact != null && string.IsNullOrWhiteSpace(BankFeedRuleConditionExact.CriteriaValue)
                && BankFeedRuleConditionContainsOneOfMany != null && string.IsNullOrWhiteSpace(BankFeedRuleConditionContainsOneOfMany.CriteriaValue)
                && BankFeedRuleAmountCondition != null && string.IsNullOrWhiteSpace(BankFeedRuleAmountCondition.CriteriaValue)
            )
            {
                uiValidationResults.Add(new UIValidationResult(this, "BankFeedRuleConditionExactCriteriaValue", Severity.Error, UIValidationCode.BankFeedRuleConditionCriteriaValueMissing));
                uiValidationResults.Add(new UIValidationResult(this, "BankFeedRuleConditionContainsOneOfManyCriteriaValue", Severity.Error, UIValidationCode.BankFeedRuleConditionCriteriaValueMissing));
                uiValidationResults.Add(new UIValidationResult(this, "BankFeedRuleAmountConditionCriteriaValue", Severity.Error, UIValidationCode.BankFeedRuleConditionCriteriaValueMissing));
            }

            // A non-blank amount is checked by ValidateAmounts; a blank one is handled only by the
            // all-blank check above.
            if (BankFeedRuleAmountCondition != null && !string.IsNullOrWhiteSpace(BankFeedRuleAmountCondition.CriteriaValue) && !ValidateAmounts.ValidateBankRuleConditionAmounts(BankFeedRuleAmountCondition.CriteriaValue))
            {
                uiValidationResults.Add(new UIValidationResult(this, "BankFeedRuleAmountConditionCriteriaValue", Severity.Error, UIValidationCode.BankFeedRuleConditionAmountCriteriaIsInvalid));
            }

            return uiValidationResults;
        }

        public bool IsTotalPercentage100
        {
            get
            {
                // Exact decimal equality, so a total of 99.99 fails.
                return PercentageAllocated == 100;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UIBankFeedRuleAllocation), "AllocationValue")]
        public string AdvancedPercentageTotalBlinky
        {
            get
            {
                return "";
            }
        }

        private bool _isSummaryRuleInitialised = false;
        private bool _isSummaryRule = true;

        public bool IsSummaryRule
        {
            get
            {
                if (!_isSummaryRuleInitialised)
                {
                    _isSummaryRuleInitialised = true;
                    // Example: no allocations gives a summary rule. One allocation with no memo,
                    // tax code, job or card also gives a summary rule. Two allocations, or one
                    // allocation with a memo, give an advanced rule. The value is derived once on
                    // the first read, so later allocation edits do not change it.
                    _isSummaryRule = BankFeedRuleAllocationList.Count <= 1 &&
                                     (BankFeedRuleAllocationList.Count != 1 ||
                                       (string.IsNullOrEmpty(Memo) && BankFeedRuleAllocationList.First().TaxCodeId == null &&
                                        BankFeedRuleAllocationList.First().JobId == null && CardId == null));
                }
                return _isSummaryRule;
            }
            set { _isSummaryRule = value; }
        }

        public bool IsAdvancedRule
        {
            get
            {
                return !IsSummaryRule;
            }
        }

        public bool DoAdvancedDetailsExist
        {
            get
            {
                // Info and Ignore rules never report advanced details. Otherwise, more than one
                // allocation, a memo, a card or a tax code on a single allocation counts. Unlike
                // IsSummaryRule, the job is not checked, and this is evaluated on every read.
                return BankFeedRuleType != BankFeedRuleType.Info &&
                       BankFeedRuleType != BankFeedRuleType.Ignore &&
                       (BankFeedRuleAllocationList.Count > 1 ||
                            !string.IsNullOrEmpty(Memo) ||
                            CardId != null ||
                            (BankFeedRuleAllocationList.Count == 1 && BankFeedRuleAllocationList.First().TaxCodeId != null));
            }
        }

    }
}
