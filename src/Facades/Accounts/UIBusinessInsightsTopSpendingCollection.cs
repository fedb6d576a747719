/*
 * Wraps a top-spending collection for the UI, handing back the business object's actual and budget
 * summary sequences directly.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public class UIBusinessInsightsTopSpendingCollection : UIObject<IBusinessInsightsTopSpendingCollection>, IBusinessInsightsTopSpendingCollection
    {
        public UIBusinessInsightsTopSpendingCollection(IBusinessInsightsTopSpendingCollection collection) : base(collection)
        { }

        /// <summary>
        /// Sequences are returned as they are, so the items are business summaries, not
        /// UIBusinessInsightsTopSpendingSummary wrappers.
        /// </summary>
        public IEnumerable<IBusinessInsightsTopSpendingSummary> Actual { get { return BusinessObject.Actual; } }
        public IEnumerable<IBusinessInsightsTopSpendingSummary> Budget { get { return BusinessObject.Budget; } }
    }

}
