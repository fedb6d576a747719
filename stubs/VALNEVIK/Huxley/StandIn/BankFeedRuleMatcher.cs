// Business-layer stand-in.
using System;
using System.Globalization;
using System.Linq;
using VALNEVIK.Huxley.API.BankFeeds;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Whether a bank feed rule applies to a statement line: the rule is active, covers the
    /// ledger account the feed is linked to, is of the line's side (payment rules for money out,
    /// receipt rules for money in) and every condition that has a value holds.
    /// </summary>
    public static class BankFeedRuleMatcher
    {
        public static bool Matches(IBankFeedRule rule, IBankFeedTransactionLine line, int? ledgerAccountId)
        {
            if (!rule.IsActive)
            {
                return false;
            }
            if (!rule.ApplyToAllAccounts && !rule.BankFeedRuleAccounts.Any(a => a.AccountId == ledgerAccountId))
            {
                return false;
            }
            if ((rule.BankFeedRuleType == BankFeedRuleType.Payment && line.IsCredit)
                || (rule.BankFeedRuleType == BankFeedRuleType.Receipt && !line.IsCredit))
            {
                return false;
            }

            var conditions = rule.BankFeedRuleConditions.Where(c => !string.IsNullOrWhiteSpace(c.CriteriaValue)).ToList();
            return conditions.Count > 0 && conditions.All(c => Holds(c, line));
        }

        private static bool Holds(IBankFeedRuleCondition condition, IBankFeedTransactionLine line)
        {
            var values = condition.CriteriaValue.Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
            if ((BankFeedRuleCriteriaField)condition.CriteriaField == BankFeedRuleCriteriaField.Amount)
            {
                return values.Any(v => decimal.TryParse(v, NumberStyles.Number, CultureInfo.CurrentCulture, out var amount) && amount == line.Amount);
            }

            var description = line.Description ?? string.Empty;
            if ((BankFeedRuleCriteriaMatch)condition.CriteriaMatch == BankFeedRuleCriteriaMatch.Exact)
            {
                return string.Equals(description.Trim(), condition.CriteriaValue.Trim(), StringComparison.OrdinalIgnoreCase);
            }
            return values.Any(v => description.IndexOf(v, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
