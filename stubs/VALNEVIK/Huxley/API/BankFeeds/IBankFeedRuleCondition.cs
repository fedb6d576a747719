// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.BankFeeds
{
    public interface IBankFeedRuleCondition : IBusinessObject
    {
        int CriteriaField { get; set; }
        int CriteriaMatch { get; set; }
        string CriteriaValue { get; set; }
    }
}
