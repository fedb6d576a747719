// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The spend money entries of an account to print cheques for, filtered by cheque number,
    /// date and whether printed; saving marks the cheques handed back printed, each with the
    /// cheque number it was printed under.
    /// </summary>
    public class PrintingChequesContainerService : StandInService, IPrintingChequesContainerService
    {
        public PrintingChequesContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPrintingChequesContainer> GetPrintingChequeSummaries(IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId, string chequeFromId, string chequeToId, ChequeTypeFilter chequeTypeFilter, DateTime? fromDate, DateTime? toDate, bool selectUnprintedOnly)
        {
            var summaries = Data.List<ICashPaymentEvent>(SetType.CashPaymentEvent)
                .Where(p => !accountId.HasValue || p.AccountId == accountId)
                .Where(p => string.IsNullOrEmpty(chequeFromId) || string.CompareOrdinal(p.EventId, chequeFromId) >= 0)
                .Where(p => string.IsNullOrEmpty(chequeToId) || string.CompareOrdinal(p.EventId, chequeToId) <= 0)
                .Where(p => (!fromDate.HasValue || p.DateOccurred >= fromDate) && (!toDate.HasValue || p.DateOccurred <= toDate))
                .Where(p => !selectUnprintedOnly || !p.ChequeAlreadyPrinted)
                .OrderBy(p => p.EventId)
                .Select(p => Record.Create<IPrintingChequeSummary>(new Dictionary<string, object>
                {
                    { nameof(IPrintingChequeSummary.Id), p.Id },
                    { nameof(IPrintingChequeSummary.ChequeNumber), p.EventId },
                    { nameof(IPrintingChequeSummary.DateOccurred), p.DateOccurred },
                    { nameof(IPrintingChequeSummary.Payee), p.Memo },
                    { nameof(IPrintingChequeSummary.Amount), PurchaseEvents.TotalAmount(p) },
                    { nameof(IPrintingChequeSummary.ChequeAlreadyPrinted), p.ChequeAlreadyPrinted },
                    { nameof(IPrintingChequeSummary.AccountId), p.AccountId ?? 0 },
                    { nameof(IPrintingChequeSummary.ChequeType), PrintingChequeType.CashPayment },
                }))
                .ToList();
            return CompositeBuilder.Build<IPrintingChequesContainer>(CompanyFile, objectSetVersions, new PrintingChequesContainer { PrintingChequeSummaries = summaries }, false, out _);
        }

        public ICompositeObject<IPrintingChequesContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetPrintingChequeSummaries(objectSetVersions, null, null, null, ChequeTypeFilter.All, null, null, true);
        }

        public ICompositeObject<IPrintingChequesContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObject(objectSetVersions);
        }

        public ICompositeObject<IPrintingChequesContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetPrintingChequeSummaries(objectSetVersions, id, null, null, ChequeTypeFilter.All, null, null, false);
        }

        /// <summary>
        /// Marks the printed cheques and stores the cheque number given to each.
        /// </summary>
        public bool ProcessContainer(IPrintingChequesContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var summaries = (container.PrintingChequeSummaries ?? Enumerable.Empty<IPrintingChequeSummary>()).ToList();
            var results = summaries.Where(s => string.IsNullOrWhiteSpace(s.ChequeNumber))
                .Select(s => BankingValidation.Error(s, nameof(IPrintingChequeSummary.ChequeNumber), BankingValidation.RequiredFieldMissing)).ToList();
            warnings = results;
            if (results.Any())
            {
                return false;
            }
            foreach (var summary in summaries)
            {
                var payment = Data.Get<ICashPaymentEvent>(SetType.CashPaymentEvent, summary.Id);
                payment.ChequeAlreadyPrinted = true;
                payment.EventId = summary.ChequeNumber;
                Data.Save(SetType.CashPaymentEvent, payment);
            }
            return true;
        }

        public void ProcessContainer(IPrintingChequesContainer container)
        {
            ProcessContainer(container, out _);
        }
    }
}
