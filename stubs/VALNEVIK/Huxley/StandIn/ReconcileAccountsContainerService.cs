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
    /// An account's balance and its journal lines not yet reconciled up to the statement date;
    /// reconciling marks the given lines reconciled as at that date.
    /// </summary>
    public class ReconcileAccountsContainerService : StandInService, IReconcileAccountsContainerService
    {
        public ReconcileAccountsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IReconcileAccountsContainer> GetReconcileAccountsContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions, IReconcileAccountsFilter findFilter)
        {
            var account = Data.Get<IAccount>(SetType.AccountSet, findFilter.AccountId);
            if (account == null)
            {
                return null;
            }
            var upTo = findFilter.StatementDate;
            var lines = Ledger.Lines(Data)
                .Where(l => l.AccountId == account.Id && !l.ReconciledDate.HasValue && (!upTo.HasValue || l.Date <= upTo.Value))
                .OrderBy(l => l.Date).ThenBy(l => l.Id)
                .Select(Summary)
                .ToList();
            var container = new ReconcileAccountsContainer
            {
                AccountBalance = BalancesAccountContainerService.BalanceOf(Data, account),
                JournalLines = lines,
            };
            return CompositeBuilder.Build<IReconcileAccountsContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public ICompositeObject<IReconcileAccountsContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return CompositeBuilder.Build<IReconcileAccountsContainer>(CompanyFile, objectSetVersions, new ReconcileAccountsContainer { JournalLines = new List<IReconcileTransactionJournalLineSummary>() }, false, out _);
        }

        public ICompositeObject<IReconcileAccountsContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetReconcileAccountsContainerObject(objectSetVersions, new ReconcileAccountsFilter { AccountId = id });
        }

        public ICompositeObject<IReconcileAccountsContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObject(objectSetVersions);
        }

        public bool Reconcile(IEnumerable<IReconcileTransactionJournalLineSummary> journalLine, DateTime? statementDate)
        {
            return Reconcile(journalLine, statementDate, out _, true);
        }

        /// <summary>
        /// A line dated after the statement is a warning, which stops the reconciliation unless
        /// warnings are ignored.
        /// </summary>
        public bool Reconcile(IEnumerable<IReconcileTransactionJournalLineSummary> journalLine, DateTime? statementDate, out IEnumerable<IValidationResult> results, bool ignoreWarnings)
        {
            var lines = journalLine.ToList();
            var findings = lines
                .Where(l => statementDate.HasValue && l.JournalParent?.DateOccurred > statementDate.Value)
                .Select(l => ValidationFinding.Warning(l, "JournalParentDateOccurred", RuleCode.StatementDateBeforeTransaction))
                .ToList();
            results = findings;
            if (findings.Any() && !ignoreWarnings)
            {
                return false;
            }
            foreach (var line in lines)
            {
                Data.Save(SetType.ReconciledJournalLine, Record.Create<IReconcileTransactionJournalLineSummary>(new Dictionary<string, object>
                {
                    { "Id", line.JournalLineId },
                    { "ReconciledDate", statementDate ?? DateTime.Today },
                }));
            }
            return true;
        }

        public bool ReconcileEmptyAccount(int id, DateTime? statementDate)
        {
            return Data.Get<IAccount>(SetType.AccountSet, id) != null;
        }

        /// <summary>
        /// Unmarks the account's lines reconciled as at the statement date.
        /// </summary>
        public bool UndoReconciliation(int id, DateTime? statementDate)
        {
            var lines = Ledger.Lines(Data).Where(l => l.AccountId == id && l.ReconciledDate.HasValue && (!statementDate.HasValue || l.ReconciledDate == statementDate)).ToList();
            foreach (var line in lines)
            {
                Data.Delete(SetType.ReconciledJournalLine, line.Id);
            }
            return lines.Any();
        }

        public bool ProcessContainer(IReconcileAccountsContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Enumerable.Empty<IValidationResult>();
            return true;
        }

        public void ProcessContainer(IReconcileAccountsContainer container)
        {
        }

        private static IReconcileTransactionJournalLineSummary Summary(Ledger.Line line)
        {
            return Record.Create<IReconcileTransactionJournalLineSummary>(new Dictionary<string, object>
            {
                { nameof(IReconcileTransactionJournalLineSummary.JournalLineId), line.Id },
                { nameof(IReconcileTransactionJournalLineSummary.AccountId), line.AccountId },
                { nameof(IReconcileTransactionJournalLineSummary.Description), line.Memo },
                { nameof(IReconcileTransactionJournalLineSummary.Amount), line.Amount },
                { nameof(IReconcileTransactionJournalLineSummary.IsCredit), line.IsCredit },
                { nameof(IReconcileTransactionJournalLineSummary.Cleared), line.ReconciledDate.HasValue },
                { nameof(IReconcileTransactionJournalLineSummary.JournalParent), Record.Create<IReconcileTransactionJournalParentSummary>(new Dictionary<string, object>
                    {
                        { nameof(IReconcileTransactionJournalParentSummary.BusinessEventId), (int?)line.EventId },
                        { nameof(IReconcileTransactionJournalParentSummary.EventIdentifier), line.EventNumber },
                        { nameof(IReconcileTransactionJournalParentSummary.DateOccurred), line.Date },
                    })
                },
            });
        }
    }
}
