// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stored bank feed rules, in priority order.
    /// </summary>
    public class BankFeedsRuleListContainerService : StandInService, IBankFeedsRuleListContainerService
    {
        public BankFeedsRuleListContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IBankFeedsRuleListContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var rules = Data.List<IBankFeedRule>(SetType.BankFeedRule).OrderBy(r => r.Priority).ThenBy(r => r.Id)
                .Select(r => BankFeedsRuleContainerService.WithAccounts(Data, r)).ToList();
            var container = Record.Create<IBankFeedsRuleListContainer>(new Dictionary<string, object> { { nameof(IBankFeedsRuleListContainer.BankFeedRules), rules } });
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
