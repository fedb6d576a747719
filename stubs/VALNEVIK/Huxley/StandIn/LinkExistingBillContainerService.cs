// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Linking a document to an existing bill: the stored bills to choose from; linking marks the
    /// in tray's document as linked to the bill.
    /// </summary>
    public class LinkExistingBillContainerService : StandInService, ILinkExistingBillContainerService
    {
        public LinkExistingBillContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        private class Container : ILinkExistingBillContainer
        {
            public IEnumerable<IPurchaseEvent> PurchaseEvents { get; set; }
        }

        public ICompositeObject<ILinkExistingBillContainer> GetPurchaseEvents(IEnumerable<IObjectSetVersion> objectSetVersions, IGetPurchaseEventsFilter filter)
        {
            var bills = Data.List<IPurchaseEvent>(SetType.PurchaseEvent).OrderByDescending(b => b.DateOccurred).ToList();
            return CompositeBuilder.Build<ILinkExistingBillContainer>(CompanyFile, objectSetVersions, new Container { PurchaseEvents = bills }, false, out _);
        }

        public bool LinkDocument(ILinkedDocument document)
        {
            return !InTrayContainerService.LinkDocument(Data, document).Any();
        }

        public ICompositeObject<ILinkExistingBillContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions) => GetPurchaseEvents(objectSetVersions, null);

        public ICompositeObject<ILinkExistingBillContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions) => GetPurchaseEvents(objectSetVersions, null);

        public ICompositeObject<ILinkExistingBillContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id) => GetPurchaseEvents(objectSetVersions, null);

        public bool ProcessContainer(ILinkExistingBillContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Enumerable.Empty<IValidationResult>();
            return true;
        }

        public void ProcessContainer(ILinkExistingBillContainer container)
        {
        }
    }
}
