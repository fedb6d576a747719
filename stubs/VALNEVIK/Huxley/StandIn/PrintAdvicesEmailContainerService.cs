// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Notification;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The payment advices screen: the recorded payments to a card (spend money with a payee) that
    /// each filter picks, with the card's e-mail address. Processing e-mails the advices of the
    /// e-mail list through the stand-in e-mail service (each needs an address) and marks the
    /// printed list as printed.
    /// </summary>
    public class PrintAdvicesEmailContainerService : StandInContainerService<IPrintAdvicesEmailContainer>, IPrintAdvicesEmailContainerService
    {
        public PrintAdvicesEmailContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPrintAdvicesEmailContainer> GetPrintAdvicesBothContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IPrintAdvicesEmailFilter printAdvicesEmailFilter, IPrintAdvicesFilter printAdvicesFilter)
        {
            var container = new PrintAdvicesEmailContainer
            {
                EmailSummaries = Summaries(printAdvicesEmailFilter?.CardId, printAdvicesEmailFilter?.FromDate, printAdvicesEmailFilter?.ToDate, printAdvicesEmailFilter?.SelectUnprintedOnly ?? false),
                PrintSummaries = Summaries(printAdvicesFilter?.CardId, printAdvicesFilter?.FromDate, printAdvicesFilter?.ToDate, printAdvicesFilter?.SelectUnprintedOnly ?? false),
            };
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, (IPrintAdvicesEmailContainer)container, false, out _);
        }

        protected override IPrintAdvicesEmailContainer Load(int? id)
        {
            return new PrintAdvicesEmailContainer { EmailSummaries = Summaries(null, null, null, false), PrintSummaries = Summaries(null, null, null, false) };
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            foreach (var summary in ((IPrintAdvicesEmailContainer)entity).EmailSummaries.Where(s => string.IsNullOrWhiteSpace(s.EmailAddress)))
            {
                yield return ValidationFinding.Error(summary, nameof(IPrintAdvicesEmailSummary.EmailAddress), RuleCode.Required);
            }
        }

        protected override void Save(IPrintAdvicesEmailContainer container)
        {
            foreach (var summary in container.EmailSummaries)
            {
                EmailOutbox.Send(Data, EmailResourceType.RemittanceAdvice, summary.EmailAddress, "Remittance advice " + summary.ChequeNumber, summary.ChequeNumber);
            }
            foreach (var summary in container.PrintSummaries)
            {
                var payment = Data.Get<ICashPaymentEvent>(SetType.CashPaymentEvent, summary.Id);
                if (payment != null)
                {
                    payment.ChequeAlreadyPrinted = true;
                    Data.Save(SetType.CashPaymentEvent, payment);
                }
            }
        }

        private IList<IPrintAdvicesEmailSummary> Summaries(int? cardId, DateTime? from, DateTime? to, bool unprintedOnly)
        {
            return Data.List<ICashPaymentEvent>(SetType.CashPaymentEvent)
                .Where(p => p.CardId.HasValue && (cardId == null || p.CardId == cardId)
                            && (from == null || p.DateOccurred.Date >= from.Value.Date) && (to == null || p.DateOccurred.Date <= to.Value.Date)
                            && !(unprintedOnly && p.ChequeAlreadyPrinted))
                .Select(p =>
                {
                    var card = Data.Get<ICard>(CardService.Cards, p.CardId.Value);
                    return Record.Create<IPrintAdvicesEmailSummary>(new Dictionary<string, object>
                    {
                        { "Id", p.Id },
                        { nameof(IPrintAdvicesEmailSummary.Uid), p.UID },
                        { nameof(IPrintAdvicesEmailSummary.ChequeNumber), p.EventId },
                        { nameof(IPrintAdvicesEmailSummary.DateOccurred), p.DateOccurred },
                        { nameof(IPrintAdvicesEmailSummary.Payee), card?.Name },
                        { nameof(IPrintAdvicesEmailSummary.Amount), p.Amount?.Value ?? 0m },
                        { nameof(IPrintAdvicesEmailSummary.ChequeAlreadyPrinted), p.ChequeAlreadyPrinted },
                        { nameof(IPrintAdvicesEmailSummary.CardId), p.CardId.Value },
                        { nameof(IPrintAdvicesEmailSummary.EmailAddress), card?.Addresses?.Values.Select(a => a.Email).FirstOrDefault(e => !string.IsNullOrWhiteSpace(e)) },
                    });
                })
                .ToList();
        }
    }
}
