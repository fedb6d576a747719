// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stored superannuation funds, by id and as the fund list screen shows them.
    /// </summary>
    public class SuperannuationFundService : StandInService, IIntSuperannuationFundService, ISuperannuationFundService, ISuperannuationFundListContainerService
    {
        public SuperannuationFundService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ISuperannuationFund GetItemById(int id) => Data.Get<ISuperannuationFund>(SetType.SuperannuationFund, id);

        public ICompositeObject<ISuperannuationFundListContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = Record.Create<ISuperannuationFundListContainer>(new Dictionary<string, object>
            {
                { nameof(ISuperannuationFundListContainer.SuperannuationFunds), new List<ISuperannuationFund>(Data.List<ISuperannuationFund>(SetType.SuperannuationFund)) },
            });
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
