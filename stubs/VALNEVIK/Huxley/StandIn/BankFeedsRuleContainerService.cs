// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Loads and saves one bank feed rule. A new rule starts active, as a payment rule, with the
    /// three conditions the screen fills (exact description, description containing one of many
    /// words, amount being one of many) and one allocation line taking 100%.
    /// </summary>
    public class BankFeedsRuleContainerService : StandInService, IBankFeedsRuleContainerService
    {
        public BankFeedsRuleContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IBankFeedsRuleContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IBankFeedsRuleContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, NewRule());
        }

        public ICompositeObject<IBankFeedsRuleContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var rule = Data.Get<IBankFeedRule>(SetType.BankFeedRule, id);
            return rule == null ? null : Composite(objectSetVersions, WithAccounts(Data, rule));
        }

        public bool ProcessContainer(IBankFeedsRuleContainer container, out IEnumerable<IValidationResult> validationResults, out IBankFeedRule bankFeedRule)
        {
            var results = Validate(container.BankFeedRule).ToList();
            validationResults = results;
            bankFeedRule = container.BankFeedRule;
            if (results.Any(r => r.Severity == Severity.Error))
            {
                return false;
            }
            bankFeedRule = Save(container.BankFeedRule);
            return true;
        }

        /// <summary>
        /// Stores the rule once the caller has seen the findings; a rule that breaks a check is
        /// still not stored and the save stops with the findings.
        /// </summary>
        public void ProcessContainer(IBankFeedsRuleContainer container, out IBankFeedRule bankFeedRule)
        {
            StopOnError(Validate(container.BankFeedRule));
            ProcessContainer(container, out _, out bankFeedRule);
        }

        public bool ProcessContainer(IBankFeedsRuleContainer container, out IEnumerable<IValidationResult> warnings)
        {
            return ProcessContainer(container, out warnings, out _);
        }

        public void ProcessContainer(IBankFeedsRuleContainer container)
        {
            ProcessContainer(container, out IBankFeedRule _);
        }

        /// <summary>
        /// A rule needs a name and, unless it only informs or ignores, allocation lines that each
        /// name an account.
        /// </summary>
        private static IEnumerable<IValidationResult> Validate(IBankFeedRule rule)
        {
            if (string.IsNullOrWhiteSpace(rule.Name))
            {
                yield return ValidationFinding.Error(rule, nameof(IBankFeedRule.Name), RuleCode.Required);
            }
            if (rule.BankFeedRuleAllocations.Count == 0
                && rule.BankFeedRuleType != BankFeedRuleType.Info && rule.BankFeedRuleType != BankFeedRuleType.Ignore)
            {
                yield return ValidationFinding.Error(rule, nameof(IBankFeedRule.BankFeedRuleAllocations), RuleCode.Required);
            }
            if (rule.BankFeedRuleType != BankFeedRuleType.Info && rule.BankFeedRuleType != BankFeedRuleType.Ignore)
            {
                foreach (var allocation in rule.BankFeedRuleAllocations.Where(a => a.AccountId == 0))
                {
                    yield return ValidationFinding.Error(allocation, nameof(IBankFeedRuleAllocation.AccountId), RuleCode.Required);
                }
            }
        }

        private IBankFeedRule Save(IBankFeedRule rule)
        {
            // Lines the screen added as plain entities are stored as records like the others.
            var stored = Record.Copy(rule);
            Record.Set(stored, nameof(IBankFeedRule.BankFeedRuleAllocations), rule.BankFeedRuleAllocations.Select(a => Record.Create<IBankFeedRuleAllocation>(new Dictionary<string, object>
            {
                { nameof(IBankFeedRuleAllocation.AccountId), a.AccountId },
                { nameof(IBankFeedRuleAllocation.JobId), a.JobId },
                { nameof(IBankFeedRuleAllocation.TaxCodeId), a.TaxCodeId },
                { nameof(IBankFeedRuleAllocation.AllocationType), a.AllocationType },
                { nameof(IBankFeedRuleAllocation.AllocationValue), a.AllocationValue },
                { nameof(IBankFeedRuleAllocation.LineNumber), a.LineNumber },
                { nameof(IBankFeedRuleAllocation.TaxInclusive), a.TaxInclusive },
            })).ToList());
            var id = Data.Save(SetType.BankFeedRule, stored);
            return WithAccounts(Data, Data.Get<IBankFeedRule>(SetType.BankFeedRule, id));
        }

        /// <summary>
        /// The rule's ledger accounts, as the accounts they are.
        /// </summary>
        public static IBankFeedRule WithAccounts(CompanyFileData data, IBankFeedRule rule)
        {
            foreach (var ruleAccount in rule.BankFeedRuleAccounts)
            {
                Record.Set(ruleAccount, nameof(IBankFeedRuleAccount.Account), data.Get<IAccount>(SetType.AccountSet, ruleAccount.AccountId));
            }
            return rule;
        }

        private static IBankFeedRule NewRule()
        {
            return Record.Create<IBankFeedRule>(new Dictionary<string, object>
            {
                { nameof(IBankFeedRule.IsActive), true },
                { nameof(IBankFeedRule.BankFeedRuleType), BankFeedRuleType.Payment },
                { nameof(IBankFeedRule.BankFeedRuleConditions), new List<IBankFeedRuleCondition>
                    {
                        Condition(BankFeedRuleCriteriaField.StatementDescription, BankFeedRuleCriteriaMatch.Exact),
                        Condition(BankFeedRuleCriteriaField.StatementDescription, BankFeedRuleCriteriaMatch.ContainsOneOfMany),
                        Condition(BankFeedRuleCriteriaField.Amount, BankFeedRuleCriteriaMatch.ContainsOneOfMany),
                    }
                },
                { nameof(IBankFeedRule.ApplyToAllAccounts), true },
                { nameof(IBankFeedRule.BankFeedRuleAccounts), new List<IBankFeedRuleAccount> { Record.Create<IBankFeedRuleAccount>() } },
                { nameof(IBankFeedRule.BankFeedRuleAllocations), new List<IBankFeedRuleAllocation>
                    {
                        Record.Create<IBankFeedRuleAllocation>(new Dictionary<string, object>
                        {
                            { nameof(IBankFeedRuleAllocation.LineNumber), 1 },
                            { nameof(IBankFeedRuleAllocation.AllocationType), BankFeedRuleAllocationType.ValueAsPercentage },
                            { nameof(IBankFeedRuleAllocation.AllocationValue), 100m },
                            { nameof(IBankFeedRuleAllocation.TaxInclusive), true },
                        }),
                    }
                },
            });
        }

        private static IBankFeedRuleCondition Condition(BankFeedRuleCriteriaField field, BankFeedRuleCriteriaMatch match)
        {
            return Record.Create<IBankFeedRuleCondition>(new Dictionary<string, object>
            {
                { nameof(IBankFeedRuleCondition.CriteriaField), (int)field },
                { nameof(IBankFeedRuleCondition.CriteriaMatch), (int)match },
                { nameof(IBankFeedRuleCondition.CriteriaValue), string.Empty },
            });
        }

        private ICompositeObject<IBankFeedsRuleContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, IBankFeedRule rule)
        {
            return CompositeBuilder.Build<IBankFeedsRuleContainer>(CompanyFile, objectSetVersions, new BankFeedsRuleContainer { BankFeedRule = rule }, false, out _);
        }
    }
}
