// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.SalesAU;
using VALNEVIK.Huxley.ApplicationServices.ResetParameters.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Loads and saves receive money entries. A new entry is paid into the given account, with
    /// the company's payment methods and new payment details; saving checks the entry's rules and
    /// stores it, numbered when it has no number.
    /// </summary>
    public class ReceiveMoneyContainerService : StandInService, IReceiveMoneyContainerService
    {
        public ReceiveMoneyContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IReceiveMoneyContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions, (int?)null);
        }

        public ICompositeObject<IReceiveMoneyContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions, (int?)null);
        }

        public ICompositeObject<IReceiveMoneyContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId)
        {
            return Composite(objectSetVersions, BankingEvents.NewEvent<ICashReceiptEvent, ICashReceiptEventLineBase>(Data, SetType.CashReceiptEvent, accountId));
        }

        public ICompositeObject<IReceiveMoneyContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IReceiveMoneyResetParameters resetParameters)
        {
            return GetCompositeObjectNewContainer(objectSetVersions, Record.Get<int?>(resetParameters, "AccountId"));
        }

        public ICompositeObject<IReceiveMoneyContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var receipt = Data.Get<ICashReceiptEvent>(SetType.CashReceiptEvent, id);
            return receipt == null ? null : Composite(objectSetVersions, receipt);
        }

        /// <summary>
        /// A new entry made from the template a recurring transaction's action records.
        /// </summary>
        public ICompositeObject<IReceiveMoneyContainer> GetCompositeObjectFromByActionId(IEnumerable<IObjectSetVersion> objectSetVersions, int actionId)
        {
            var template = RecurringSchedules.TemplateOfAction(Data, actionId);
            return template == null ? null : Composite(objectSetVersions, RecurringSchedules.Receipt(Data, template, DateTime.Today));
        }

        /// <summary>
        /// A new entry reversing the stored one: the same lines with the amounts negated.
        /// </summary>
        public ICompositeObject<IReceiveMoneyContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var receipt = Data.Get<ICashReceiptEvent>(SetType.CashReceiptEvent, id);
            if (receipt == null)
            {
                return null;
            }
            Record.Set(receipt, "Id", 0);
            Record.Set(receipt, "EventId", BankingEvents.NextNumber(Data, SetType.CashReceiptEvent));
            Record.Set(receipt, "IsReversal", true);
            PurchaseEvents.ReverseLines(receipt);
            return Composite(objectSetVersions, receipt);
        }

        public bool ProcessContainer(IReceiveMoneyContainer container, out IEnumerable<IValidationResult> validationResults, out int? updatedId, out string savedEventId)
        {
            var receipt = container.CashReceiptEvent;
            var results = CashPaymentService.EntryRules(receipt, receipt.AccountId, receipt.Lines.Cast<object>()).ToList();
            validationResults = results;
            updatedId = null;
            savedEventId = null;
            if (results.Any(r => r.Severity == Severity.Error))
            {
                return false;
            }
            var saved = BankingEvents.Save(Data, SetType.CashReceiptEvent, receipt);
            updatedId = saved.Id;
            savedEventId = saved.EventId;
            return true;
        }

        public void ProcessContainer(IReceiveMoneyContainer container, out int? updatedId, out string savedEventId)
        {
            ProcessContainer(container, out IEnumerable<IValidationResult> _, out updatedId, out savedEventId);
        }

        public ICompositeObject<IReceiveMoneyContainer> ProcessContainerWithReset(IReceiveMoneyContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, out IEnumerable<IValidationResult> validationResults, out int? updatedId, out string savedEventId)
        {
            return ProcessContainer(container, out validationResults, out updatedId, out savedEventId)
                ? GetCompositeObjectNewContainer(objectSetVersions, container.CashReceiptEvent.AccountId)
                : null;
        }

        public ICompositeObject<IReceiveMoneyContainer> ProcessContainerWithReset(IReceiveMoneyContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, out int? updatedId, out string savedEventId)
        {
            return ProcessContainerWithReset(container, objectSetVersions, out IEnumerable<IValidationResult> _, out updatedId, out savedEventId);
        }

        public bool ProcessContainer(IReceiveMoneyContainer container, out IEnumerable<IValidationResult> warnings)
        {
            return ProcessContainer(container, out warnings, out _, out _);
        }

        public void ProcessContainer(IReceiveMoneyContainer container)
        {
            ProcessContainer(container, out IEnumerable<IValidationResult> _);
        }

        private ICompositeObject<IReceiveMoneyContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, ICashReceiptEvent receipt)
        {
            var container = new ReceiveMoneyContainer
            {
                CashReceiptEvent = receipt,
                AllPaymentMethods = Data.List<IPaymentMethod>(SetType.PaymentMethod).ToList(),
                PaymentDetails = Record.Create<API.ValueObjects.IPaymentDetails>(),
            };
            return CompositeBuilder.Build<IReceiveMoneyContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
