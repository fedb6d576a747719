// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The purchase register: the stored quotes, orders and bills (of a supplier, dated within
    /// the range) as summaries. The register only reads, so saving stores nothing.
    /// </summary>
    public class PurchaseRegisterContainerService : StandInService, IPurchaseRegisterContainerService
    {
        public PurchaseRegisterContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPurchaseRegisterContainer> GetAllPurchaseRegisterSummary(IEnumerable<IObjectSetVersion> objectSetVersions, int? cardId, DateTime? from, DateTime? to)
        {
            var summaries = PurchaseSummaries.Purchases(Data)
                .Select(p => PurchaseSummaries.Register(Data, p.Purchase, p.Type))
                .Where(s => (!cardId.HasValue || s.CardId == cardId) && (!from.HasValue || s.DateOccurred >= from.Value.Date) && (!to.HasValue || s.DateOccurred <= to.Value.Date))
                .OrderBy(s => s.DateOccurred).ThenBy(s => s.EventId)
                .ToList();
            var container = new PurchaseRegisterContainer { PurchaseRegisterSummaries = summaries };
            return CompositeBuilder.Build<IPurchaseRegisterContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        /// <summary>
        /// The number of documents attached or linked to each quote, order and bill.
        /// </summary>
        public IDictionary<string, int> GetAttachmentCounts(IEnumerable<string> purchaseUids)
        {
            return InTrayContainerService.CountDocuments(Data, null, purchaseUids);
        }

        public ICompositeObject<IPurchaseRegisterContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions) => GetAllPurchaseRegisterSummary(objectSetVersions, null, null, null);

        public ICompositeObject<IPurchaseRegisterContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions) => GetAllPurchaseRegisterSummary(objectSetVersions, null, null, null);

        public ICompositeObject<IPurchaseRegisterContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id) => GetAllPurchaseRegisterSummary(objectSetVersions, id, null, null);

        public bool ProcessContainer(IPurchaseRegisterContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Enumerable.Empty<IValidationResult>();
            return true;
        }

        public void ProcessContainer(IPurchaseRegisterContainer container)
        {
        }
    }
}
