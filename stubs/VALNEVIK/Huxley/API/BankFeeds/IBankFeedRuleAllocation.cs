// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.BankFeeds
{
    public interface IBankFeedRuleAllocation : IBusinessObject
    {
        int AccountId { get; set; }
        int? JobId { get; set; }
        int? TaxCodeId { get; set; }
        BankFeedRuleAllocationType AllocationType { get; set; }
        decimal AllocationValue { get; set; }
        int LineNumber { get; set; }
        bool TaxInclusive { get; set; }
    }
}
