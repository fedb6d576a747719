/*
 * Extends the IReviewReportableTransactionsContainer business context with a single loader that
 * builds its container from a reportable-transactions filter.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IReviewReportableTransactionsContext : IUIContainerBusinessContext<IReviewReportableTransactionsContainer>
    {
        IReviewReportableTransactionsContainer GetReportableTransactionsContainer(IReviewReportableTransactionsFilter reportableTransactionsFilter);
    }
}
