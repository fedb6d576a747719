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
    /// The aged receivables of every customer card: their open invoices, or all of them.
    /// Nothing is saved from this screen.
    /// </summary>
    public class BalancesCustomerContainerService : StandInService, IBalancesCustomerContainerService
    {
        public BalancesCustomerContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IBalancesCustomerContainer> GetBalancesCustomerContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, false);
        }

        public ICompositeObject<IBalancesCustomerContainer> GetBalancesCustomerAllInvoices(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, true);
        }

        public ICompositeObject<IBalancesCustomerContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, false);
        }

        public ICompositeObject<IBalancesCustomerContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return Composite(objectSetVersions, false);
        }

        public ICompositeObject<IBalancesCustomerContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, false);
        }

        public bool ProcessContainer(IBalancesCustomerContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Enumerable.Empty<IValidationResult>();
            return true;
        }

        public void ProcessContainer(IBalancesCustomerContainer container)
        {
        }

        private ICompositeObject<IBalancesCustomerContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, bool includePaid)
        {
            var analyses = Data.List<ICard>(CardService.Cards)
                .Where(c => c.Type == CardType.Customer)
                .Select(c => CardBalances.Analysis<IAgedReceivableAnalysis>(Data, c, includePaid))
                .OrderBy(a => a.CardName)
                .ToList();
            return CompositeBuilder.Build<IBalancesCustomerContainer>(CompanyFile, objectSetVersions, new BalancesCustomerContainer { AgedAnalyses = analyses }, false, out _);
        }
    }
}
