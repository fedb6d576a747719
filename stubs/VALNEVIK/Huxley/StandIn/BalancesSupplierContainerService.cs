// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The aged payables of every supplier card: their open bills. Nothing is saved from this
    /// screen.
    /// </summary>
    public class BalancesSupplierContainerService : StandInService, IBalancesSupplierContainerService
    {
        public BalancesSupplierContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IBalancesSupplierContainer> GetBalancesSupplierContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObject(objectSetVersions);
        }

        public ICompositeObject<IBalancesSupplierContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var analyses = Data.List<ICard>(CardService.Cards)
                .Where(c => c.Type == CardType.Supplier)
                .Select(c => CardBalances.Analysis<IAgedAnalysis>(Data, c, false))
                .OrderBy(a => a.CardName)
                .ToList();
            return CompositeBuilder.Build<IBalancesSupplierContainer>(CompanyFile, objectSetVersions, new BalancesSupplierContainer { AgedAnalyses = analyses }, false, out _);
        }

        public ICompositeObject<IBalancesSupplierContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetCompositeObject(objectSetVersions);
        }

        public ICompositeObject<IBalancesSupplierContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObject(objectSetVersions);
        }

        public bool ProcessContainer(IBalancesSupplierContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Enumerable.Empty<IValidationResult>();
            return true;
        }

        public void ProcessContainer(IBalancesSupplierContainer container)
        {
        }
    }
}
