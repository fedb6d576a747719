// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Loads and saves spend money entries. A new entry is paid out of the given account; saving
    /// checks the entry's rules and stores it, numbered when it has no number.
    /// </summary>
    public class SpendMoneyContainerService : StandInService, ISpendMoneyContainerService
    {
        public SpendMoneyContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ISpendMoneyContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions, null);
        }

        public ICompositeObject<ISpendMoneyContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions, null);
        }

        public ICompositeObject<ISpendMoneyContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId)
        {
            return Composite(objectSetVersions, BankingEvents.NewEvent<ICashPaymentEvent, ICashPaymentEventLineBase>(Data, SetType.CashPaymentEvent, accountId));
        }

        public ICompositeObject<ISpendMoneyContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var payment = Data.Get<ICashPaymentEvent>(SetType.CashPaymentEvent, id);
            return payment == null ? null : Composite(objectSetVersions, payment);
        }

        public ICompositeObject<ISpendMoneyContainer> GetSpendMoneyContainerById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetCompositeObjectById(objectSetVersions, id);
        }

        /// <summary>
        /// A new entry made from the template a recurring transaction's action records.
        /// </summary>
        public ICompositeObject<ISpendMoneyContainer> GetCompositeObjectFromByActionId(IEnumerable<IObjectSetVersion> objectSetVersions, int actionId, int? accountId)
        {
            var template = RecurringSchedules.TemplateOfAction(Data, actionId);
            return template == null ? null : Composite(objectSetVersions, RecurringSchedules.Payment(Data, template, DateTime.Today));
        }

        /// <summary>
        /// A new entry reversing the stored one: the same lines, paid back into the account.
        /// </summary>
        public ICompositeObject<ISpendMoneyContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var payment = Data.Get<ICashPaymentEvent>(SetType.CashPaymentEvent, id);
            if (payment == null)
            {
                return null;
            }
            Record.Set(payment, "Id", 0);
            Record.Set(payment, "EventId", BankingEvents.NextNumber(Data, SetType.CashPaymentEvent, payment.AccountId));
            Record.Set(payment, "IsReversal", true);
            PurchaseEvents.ReverseLines(payment);
            return Composite(objectSetVersions, payment);
        }

        /// <summary>
        /// A new entry filled from the bank register's quick entry.
        /// </summary>
        public ICompositeObject<ISpendMoneyContainer> GetNewContainerObjectBySpendMoneyHelper(IEnumerable<IObjectSetVersion> objectSetVersions, ISpendMoneyHelperObject spendMoneyHelper)
        {
            var payment = BankingEvents.NewEvent<ICashPaymentEvent, ICashPaymentEventLineBase>(Data, SetType.CashPaymentEvent, Record.Get<int?>(spendMoneyHelper, "EventAccountId"));
            foreach (var name in new[] { "CardId", "Memo", "DateOccurred" })
            {
                if (Record.Values(spendMoneyHelper).TryGetValue(name, out var value) && value != null)
                {
                    Record.Set(payment, name, value);
                }
            }
            return Composite(objectSetVersions, payment);
        }

        public bool ProcessContainer(ISpendMoneyContainer container, out IEnumerable<IValidationResult> validationResults, out int? updatedId, out string savedEventId, out Guid? updatedUid, out Guid savedLifecycleUid)
        {
            var payment = container.CashPaymentEvent;
            var results = CashPaymentService.EntryRules(payment, payment.AccountId, payment.Lines.Cast<object>()).ToList();
            validationResults = results;
            updatedId = null;
            savedEventId = null;
            updatedUid = null;
            savedLifecycleUid = Guid.Empty;
            if (results.Any(r => r.Severity == Severity.Error))
            {
                return false;
            }
            var saved = BankingEvents.Save(Data, SetType.CashPaymentEvent, payment);
            updatedId = saved.Id;
            savedEventId = Record.Get<string>(saved, "EventId");
            updatedUid = saved.UID;
            savedLifecycleUid = saved.LifecycleUID;
            return true;
        }

        public void ProcessContainer(ISpendMoneyContainer container, out int? updatedId, out string savedEventId, out Guid? updatedUid, out Guid savedLifecycleUid)
        {
            ProcessContainer(container, out IEnumerable<IValidationResult> _, out updatedId, out savedEventId, out updatedUid, out savedLifecycleUid);
        }

        public ICompositeObject<ISpendMoneyContainer> ProcessContainerWithReset(ISpendMoneyContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId, out IEnumerable<IValidationResult> validationResults, out int? updatedId, out string savedEventId, out Guid? updatedUid, out Guid savedLifecycleUid)
        {
            return ProcessContainer(container, out validationResults, out updatedId, out savedEventId, out updatedUid, out savedLifecycleUid)
                ? GetCompositeObjectNewContainer(objectSetVersions, accountId)
                : null;
        }

        public ICompositeObject<ISpendMoneyContainer> ProcessContainerWithReset(ISpendMoneyContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId, out int? updatedId, out string savedEventId, out Guid? updatedUid, out Guid savedLifecycleUid)
        {
            return ProcessContainerWithReset(container, objectSetVersions, accountId, out IEnumerable<IValidationResult> _, out updatedId, out savedEventId, out updatedUid, out savedLifecycleUid);
        }

        public bool ProcessContainer(ISpendMoneyContainer container, out IEnumerable<IValidationResult> warnings)
        {
            return ProcessContainer(container, out warnings, out _, out _, out _, out _);
        }

        public void ProcessContainer(ISpendMoneyContainer container)
        {
            ProcessContainer(container, out IEnumerable<IValidationResult> _);
        }

        /// <summary>
        /// The number of documents attached (under the key) or linked to each entry.
        /// </summary>
        public Dictionary<string, int> GetCount(string uidName, List<string> uids)
        {
            return InTrayContainerService.CountDocuments(Data, uidName, uids);
        }

        public IConveyLinkedDocumentsContainer GetLinkedDocuments(int? id, Guid? uid, Guid? lifecycleUid)
        {
            return Record.Create<IConveyLinkedDocumentsContainer>();
        }

        public IEnumerable<IValidationResult> LinkDocument(ILinkedDocument document)
        {
            return InTrayContainerService.LinkDocument(Data, document);
        }

        public IEnumerable<IValidationResult> UnlinkDocument(ILinkedDocument document)
        {
            return InTrayContainerService.UnlinkDocument(Data, document);
        }

        public IDocument GetDocumentMetadata(string documentId)
        {
            return InTrayContainerService.Document(Data, documentId);
        }

        private ICompositeObject<ISpendMoneyContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, ICashPaymentEvent payment)
        {
            return CompositeBuilder.Build<ISpendMoneyContainer>(CompanyFile, objectSetVersions, new SpendMoneyContainer { CashPaymentEvent = payment }, false, out _);
        }
    }
}
