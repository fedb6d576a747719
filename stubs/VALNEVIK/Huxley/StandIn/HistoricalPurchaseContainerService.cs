// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Historical purchases: bills owed from before the company file's start, entered with one
    /// line each. They are stored with the bills, marked historical.
    /// </summary>
    public class HistoricalPurchaseContainerService : StandInService, IHistoricalPurchaseContainerService
    {
        public HistoricalPurchaseContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        private ICompositeObject<IHistoricalPurchaseContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, IPurchaseEvent purchase)
        {
            var container = new HistoricalPurchaseContainer { PurchaseEvent = purchase, PurchaseEventRules = new List<IBusinessRuleDescriptor>() };
            return CompositeBuilder.Build<IHistoricalPurchaseContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public ICompositeObject<IHistoricalPurchaseContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var purchase = PurchaseEvents.NewPurchase<IPurchaseEvent, IPurchaseEventLineBase>(Data, SetType.PurchaseEvent);
            Record.Set(purchase, "IsHistorical", true);
            purchase.Lines.Add(PurchaseEvents.NewLine<IPurchaseEventHistoricalLine>());
            return Composite(objectSetVersions, purchase);
        }

        public ICompositeObject<IHistoricalPurchaseContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions) => GetCompositeObjectNewContainer(objectSetVersions);

        public ICompositeObject<IHistoricalPurchaseContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var purchase = Data.Get<IPurchaseEvent>(SetType.PurchaseEvent, id);
            return purchase == null || !purchase.IsHistorical ? null : Composite(objectSetVersions, purchase);
        }

        public ICompositeObject<IHistoricalPurchaseContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var purchase = Data.Get<IPurchaseEvent>(SetType.PurchaseEvent, id);
            if (purchase == null)
            {
                return null;
            }
            PurchaseEvents.Reverse(purchase, BankingEvents.NextNumber(Data, SetType.PurchaseEvent));
            return Composite(objectSetVersions, purchase);
        }

        public bool ProcessContainer(IHistoricalPurchaseContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var results = PurchaseEvents.Validate(container.PurchaseEvent);
            warnings = results;
            if (results.Any(r => r.Severity == Severity.Error))
            {
                return false;
            }
            PurchaseEvents.ApplyReversal(Data, SetType.PurchaseEvent, container.PurchaseEvent);
            PurchaseEvents.Save(Data, SetType.PurchaseEvent, container.PurchaseEvent);
            return true;
        }

        public void ProcessContainer(IHistoricalPurchaseContainer container)
        {
            ProcessContainer(container, out IEnumerable<IValidationResult> _);
        }
    }
}
