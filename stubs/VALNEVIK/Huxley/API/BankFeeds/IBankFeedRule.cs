// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.BankFeeds
{
    public interface IBankFeedRule : IBusinessObject
    {
        string Name { get; set; }
        BankFeedRuleType BankFeedRuleType { get; set; }
        string Memo { get; set; }
        int? CardId { get; set; }
        int? CategoryId { get; set; }
        bool IsActive { get; set; }
        int Priority { get; set; }
        bool? TaxablePaymentsReporting { get; set; }
        bool ApplyToAllAccounts { get; set; }
        IList<IBankFeedRuleAccount> BankFeedRuleAccounts { get; }
        IList<IBankFeedRuleAllocation> BankFeedRuleAllocations { get; }
        IList<IBankFeedRuleCondition> BankFeedRuleConditions { get; }
    }
}
