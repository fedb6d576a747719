// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stored spend money entries a document (e.g. a scanned receipt) can be linked to,
    /// filtered by account, card and amount; linking keeps the document with the company file.
    /// </summary>
    public class LinkExistingPaymentContainerService : StandInService, ILinkExistingPaymentContainerService
    {
        public LinkExistingPaymentContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ILinkExistingPaymentContainer> GetPaymentEvents(IEnumerable<IObjectSetVersion> objectSetVersions, IGetPaymentEventsFilter filter)
        {
            var payments = Data.List<ICashPaymentEvent>(SetType.CashPaymentEvent)
                .Where(p => filter?.AccountId == null || p.AccountId == filter.AccountId)
                .Where(p => filter?.CardId == null || p.CardId == filter.CardId)
                .Where(p => filter?.Amount == null || PurchaseEvents.TotalAmount(p) == filter.Amount)
                .ToList();
            // Each is listed at its total, tax and all, the amount the filter compares.
            payments.ForEach(p => Record.Set(p, "IsListedWithTax", true));
            return CompositeBuilder.Build<ILinkExistingPaymentContainer>(CompanyFile, objectSetVersions, new LinkExistingPaymentContainer { PaymentEvents = payments }, false, out _);
        }

        public bool LinkDocument(ILinkedDocument document)
        {
            return !InTrayContainerService.LinkDocument(Data, document).Any();
        }

        public ICompositeObject<ILinkExistingPaymentContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetPaymentEvents(objectSetVersions, null);
        }

        public ICompositeObject<ILinkExistingPaymentContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetPaymentEvents(objectSetVersions, null);
        }

        public ICompositeObject<ILinkExistingPaymentContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetPaymentEvents(objectSetVersions, null);
        }

        public bool ProcessContainer(ILinkExistingPaymentContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Enumerable.Empty<IValidationResult>();
            return true;
        }

        public void ProcessContainer(ILinkExistingPaymentContainer container)
        {
        }
    }
}
