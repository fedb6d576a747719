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

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// General journal entries for the record journal screen: a new numbered entry, a stored one,
    /// its reversal, and the save that checks debits equal credits.
    /// </summary>
    public class RecordJournalContainerService : AccountsContainerService<IRecordJournalContainer>, IRecordJournalContainerService
    {
        public RecordJournalContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        private GeneralAccountingService Journals => new GeneralAccountingService(CompanyFile);

        protected override IRecordJournalContainer Load(int? id)
        {
            return new RecordJournalContainer
            {
                GeneralAccountingEvent = id.HasValue && id.Value != 0 ? Journals.GetItemById(id.Value) : Journals.NewEvent(),
            };
        }

        /// <summary>
        /// A new entry that undoes the stored one: the same lines with debit and credit swapped.
        /// </summary>
        public ICompositeObject<IRecordJournalContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var original = Journals.GetItemById(id);
            var reversal = Journals.NewEvent();
            if (original != null)
            {
                reversal.Memo = "Reversal; " + original.EventId;
                foreach (var line in original.Lines)
                {
                    var copy = Record.Copy(line);
                    Record.Set(copy, nameof(IBusinessObject.Id), 0);
                    copy.IsCredit = !line.IsCredit;
                    reversal.Lines.Add(copy);
                }
                Record.Set(reversal, "IsReversal", true);
            }
            return Compose(objectSetVersions, new RecordJournalContainer { GeneralAccountingEvent = reversal });
        }

        /// <summary>
        /// A new entry made from the template a recurring transaction's action records.
        /// </summary>
        public ICompositeObject<IRecordJournalContainer> GetCompositeObjectFromByActionId(IEnumerable<IObjectSetVersion> objectSetVersions, int actionId)
        {
            var template = RecurringSchedules.TemplateOfAction(Data, actionId);
            return template == null ? null : Compose(objectSetVersions, new RecordJournalContainer { GeneralAccountingEvent = RecurringSchedules.Journal(CompanyFile, template, DateTime.Today) });
        }

        protected override IEnumerable<object> RecordsOf(IRecordJournalContainer container)
        {
            yield return container.GeneralAccountingEvent;
        }

        protected override void Save(IRecordJournalContainer container)
        {
            RecurringSchedules.Used(Data, container.GeneralAccountingEvent);
            UpdatedId = Data.Save(SetType.GeneralAccountingEventSet, container.GeneralAccountingEvent);

            // The accounts the entry posts to (its lines' and its tax codes') carry their new
            // movement, so their lookups show the new current balance.
            foreach (var account in Data.List<IAccount>(SetType.AccountSet))
            {
                var movement = Ledger.Movement(Data, account);
                if (Record.Get<decimal>(account, "Movement") != movement)
                {
                    Record.Set(account, "Movement", movement);
                    Data.Save(SetType.AccountSet, account);
                }
            }
        }

        private int? UpdatedId { get; set; }

        public void ProcessContainer(IRecordJournalContainer container, out int? updatedId)
        {
            ProcessContainer(container);
            updatedId = UpdatedId;
        }

        public bool ProcessContainer(IRecordJournalContainer container, out IEnumerable<IValidationResult> validationResults, out int? updatedId)
        {
            var saved = ProcessContainer(container, out validationResults);
            updatedId = saved ? UpdatedId : container.GeneralAccountingEvent?.Id;
            return saved;
        }

        public IConveyLinkedDocumentsContainer GetLinkedDocuments(int? id, Guid? uid, Guid? lifecycleUid)
        {
            return Record.Create<IConveyLinkedDocumentsContainer>();
        }

        public Dictionary<string, int> GetCount(string relationshipKey, List<string> uids)
        {
            return InTrayContainerService.CountDocuments(Data, relationshipKey, uids);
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
    }
}
