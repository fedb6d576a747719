// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The spend money entries (not a bank file's payment), bill payments (neither grouped with electronic payments) and pays by cheque of an account to print cheques for, filtered by cheque number,
    /// date and whether printed, each to its card (or its memo without one); saving marks the cheques handed back printed, each with the
    /// cheque number it was printed under.
    /// </summary>
    public class PrintingChequesContainerService : StandInService, IPrintingChequesContainerService
    {
        private static readonly (SetType Set, PrintingChequeType Type)[] Kinds =
        {
            (SetType.CashPaymentEvent, PrintingChequeType.CashPayment),
            (SetType.PayBillEvent, PrintingChequeType.PayBill),
            (SetType.EmployeePaymentEvent, PrintingChequeType.PayWageCheque),
        };

        public PrintingChequesContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPrintingChequesContainer> GetPrintingChequeSummaries(IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId, string chequeFromId, string chequeToId, ChequeTypeFilter chequeTypeFilter, DateTime? fromDate, DateTime? toDate, bool selectUnprintedOnly)
        {
            var summaries = Kinds.SelectMany(k => Data.List<object>(k.Set).Where(p => (!(p is IEmployeePaymentEvent pay) || pay.PaymentMethod == PaymentMethodEmployee.Cheque) && !(p is ICashPaymentEvent sent && sent.Lines.OfType<ICashPaymentEventElectronicPaymentLine>().Any()) && !PrepareElectronicPaymentsContainerService.IsGrouped((IBaseTransferEvent)p)).Select(p => (Payment: p, k.Type)))
                .Select(p => (p.Payment, p.Type, AccountId: Record.Get<int?>(p.Payment, "AccountId"), Number: Record.Get<string>(p.Payment, "EventId"), Date: Record.Get<DateTime>(p.Payment, "DateOccurred"), Printed: Record.Get<bool>(p.Payment, "ChequeAlreadyPrinted")))
                .Where(p => !accountId.HasValue || p.AccountId == accountId)
                .Where(p => string.IsNullOrEmpty(chequeFromId) || string.CompareOrdinal(p.Number, chequeFromId) >= 0)
                .Where(p => string.IsNullOrEmpty(chequeToId) || string.CompareOrdinal(p.Number, chequeToId) <= 0)
                .Where(p => (!fromDate.HasValue || p.Date >= fromDate) && (!toDate.HasValue || p.Date <= toDate))
                .Where(p => !selectUnprintedOnly || !p.Printed)
                .OrderBy(p => p.Number)
                .Select(p => Record.Create<IPrintingChequeSummary>(new Dictionary<string, object>
                {
                    { nameof(IPrintingChequeSummary.Id), Record.Get<int>(p.Payment, "Id") },
                    { nameof(IPrintingChequeSummary.ChequeNumber), p.Number },
                    { nameof(IPrintingChequeSummary.DateOccurred), p.Date },
                    { nameof(IPrintingChequeSummary.Payee), PurchaseSummaries.SupplierName(Data, Record.Get<int?>(p.Payment, "CardId")) ?? Record.Get<string>(p.Payment, "Memo") },
                    { nameof(IPrintingChequeSummary.Amount), (p.Payment as IEmployeePaymentEvent)?.NetPay ?? PurchaseEvents.TotalAmount(p.Payment) },
                    { nameof(IPrintingChequeSummary.ChequeAlreadyPrinted), p.Printed },
                    { nameof(IPrintingChequeSummary.AccountId), p.AccountId ?? 0 },
                    { nameof(IPrintingChequeSummary.ChequeType), p.Type },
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
                .Select(s => ValidationFinding.Error(s, nameof(IPrintingChequeSummary.ChequeNumber), RuleCode.Required)).ToList();
            warnings = results;
            if (results.Any())
            {
                return false;
            }
            foreach (var summary in summaries)
            {
                var setType = Kinds.Single(k => k.Type == summary.ChequeType).Set;
                var payment = Data.Get<object>(setType, summary.Id);
                Record.Set(payment, "ChequeAlreadyPrinted", true);
                Record.Set(payment, "EventId", summary.ChequeNumber);
                Data.Save(setType, payment);
            }
            return true;
        }

        public void ProcessContainer(IPrintingChequesContainer container)
        {
            ProcessContainer(container, out _);
        }
    }
}
