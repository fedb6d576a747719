/*
 * Holds UIReconcileTransactionJournalLineSummary facades for a sequence of journal line summaries;
 * it derives from UIObjectList rather than UIEntityList, matching the summary's UIObject base.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIReconcileTransactionJournalLineSummaryList : UIObjectList<UIReconcileTransactionJournalLineSummary, IReconcileTransactionJournalLineSummary>
    {
        public UIReconcileTransactionJournalLineSummaryList()
        {
        }

        public UIReconcileTransactionJournalLineSummaryList(IEnumerable<IReconcileTransactionJournalLineSummary> reconcileTransactionJournalLineSummaryList) : base(reconcileTransactionJournalLineSummaryList)
        {
        }
    }
}
