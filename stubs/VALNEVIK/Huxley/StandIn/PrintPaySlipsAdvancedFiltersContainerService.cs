// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Entities.Notification;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The pay slips screen: every recorded pay (its net pay, payee and the employee's pay slip
    /// e-mail address). Processing e-mails the pay slips of the pays in ToEmail through the
    /// stand-in e-mail service; each needs an address.
    /// </summary>
    public class PrintPaySlipsAdvancedFiltersContainerService : StandInContainerService<IPrintPaySlipsAdvancedFiltersContainer>, IPrintPaySlipsAdvancedFiltersContainerService
    {
        public PrintPaySlipsAdvancedFiltersContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IPrintPaySlipsAdvancedFiltersContainer Load(int? id)
        {
            var container = new PrintPaySlipsAdvancedFiltersContainer();
            foreach (var payment in Data.List<IEmployeePaymentEvent>(SetType.EmployeePaymentEvent).OrderBy(p => p.DateOccurred))
            {
                var employeeId = payment.CardId ?? 0;
                container.EmployeePayments.Add(Record.Create<IEmployeePaymentEventSummary>(new Dictionary<string, object>
                {
                    { "Id", payment.Id },
                    { nameof(IEmployeePaymentEventSummary.CardId), employeeId },
                    { nameof(IEmployeePaymentEventSummary.ChequeNumber), payment.EventId },
                    { nameof(IEmployeePaymentEventSummary.Payee), Data.Get<ICard>(CardService.Cards, employeeId)?.Name },
                    { nameof(IEmployeePaymentEventSummary.DateOccurred), payment.DateOccurred },
                    { nameof(IEmployeePaymentEventSummary.Amount), payment.NetPay },
                    { nameof(IEmployeePaymentEventSummary.Uid), Guid.NewGuid() },
                    { nameof(IEmployeePaymentEventSummary.EmailAddress), PayRunCalculation.Details(Data, employeeId)?.PaySlipEmail },
                }));
            }
            return container;
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            foreach (var summary in ((IPrintPaySlipsAdvancedFiltersContainer)entity).ToEmail.Where(s => string.IsNullOrWhiteSpace(s.EmailAddress)))
            {
                yield return ValidationFinding.Error(summary, nameof(IEmployeePaymentEventSummary.EmailAddress), RuleCode.Required);
            }
        }

        protected override void Save(IPrintPaySlipsAdvancedFiltersContainer container)
        {
            foreach (var summary in container.ToEmail)
            {
                EmailOutbox.Send(Data, EmailResourceType.PaySlip, summary.EmailAddress, container.Subject, summary.ChequeNumber);
            }
        }
    }
}
