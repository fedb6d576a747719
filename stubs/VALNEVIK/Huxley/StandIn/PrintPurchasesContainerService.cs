// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Purchases to print or e-mail: the stored purchases that meet each filter (supplier, dates,
    /// numbers, still open). Printing itself is done outside, so saving stores nothing.
    /// </summary>
    public class PrintPurchasesContainerService : StandInService, IPrintPurchasesContainerService
    {
        public PrintPurchasesContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPrintPurchasesContainer> GetPrintPurchasesContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IPurchaseSummaryFilter printFilter, IPurchaseSummaryFilter emailFilter)
        {
            var container = new PrintPurchasesContainer
            {
                PrintPurchasesSummaries = Matching(printFilter).Select(p => Summary<IPrintPurchasesSummary>(p.Purchase)).ToList(),
                EmailPurchasesSummaries = Matching(emailFilter).Select(p => Summary<IPrintPurchasesEmailSummary>(p.Purchase)).ToList(),
            };
            return CompositeBuilder.Build<IPrintPurchasesContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        private IEnumerable<(object Purchase, PurchaseRegisterType Type)> Matching(IPurchaseSummaryFilter filter)
        {
            if (filter == null)
            {
                return Enumerable.Empty<(object, PurchaseRegisterType)>();
            }
            return PurchaseSummaries.Purchases(Data).Where(p =>
            {
                var date = Record.Get<DateTime>(p.Purchase, "DateOccurred").Date;
                var number = Record.Get<string>(p.Purchase, "EventId") ?? string.Empty;
                return (!filter.CardId.HasValue || Record.Get<int?>(p.Purchase, "CardId") == filter.CardId)
                    && (!filter.PurchasesDatedFrom.HasValue || date >= filter.PurchasesDatedFrom.Value.Date)
                    && (!filter.PurchasesDatedTo.HasValue || date <= filter.PurchasesDatedTo.Value.Date)
                    && (string.IsNullOrEmpty(filter.PurchaseOrderNumbersFrom) || string.CompareOrdinal(number, filter.PurchaseOrderNumbersFrom) >= 0)
                    && (string.IsNullOrEmpty(filter.PurchaseOrderNumbersTo) || string.CompareOrdinal(number, filter.PurchaseOrderNumbersTo) <= 0)
                    && PurchaseSummaries.Status(p.Purchase, p.Type) != PurchaseRegisterStatus.Closed;
            }).ToList();
        }

        private T Summary<T>(object purchase) where T : class
        {
            var card = Record.Get<int?>(purchase, "CardId");
            return Record.Create<T>(new Dictionary<string, object>
            {
                { "Id", Record.Get<int>(purchase, "Id") },
                { "Supplier", PurchaseSummaries.SupplierName(Data, card) },
                { "Amount", PurchaseEvents.TotalAmount(purchase) },
                { "CardId", card ?? 0 },
                { "PurchaseNumber", Record.Get<string>(purchase, "EventId") },
                { "DateOccurred", Record.Get<DateTime>(purchase, "DateOccurred") },
                { "Uid", Record.Get<Guid?>(purchase, "UID") ?? Guid.Empty },
            });
        }

        public ICompositeObject<IPrintPurchasesContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions) => GetPrintPurchasesContainer(objectSetVersions, new PurchaseSummaryFilterDTO(), null);

        public ICompositeObject<IPrintPurchasesContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions) => GetCompositeObject(objectSetVersions);

        public ICompositeObject<IPrintPurchasesContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id) => GetCompositeObject(objectSetVersions);

        public bool ProcessContainer(IPrintPurchasesContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Enumerable.Empty<IValidationResult>();
            return true;
        }

        public void ProcessContainer(IPrintPurchasesContainer container)
        {
        }
    }
}
