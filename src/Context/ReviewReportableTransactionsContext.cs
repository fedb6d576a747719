/*
 * Loads reportable transactions for review according to a caller-built filter, returning the
 * container through the base class's container path. A new ReviewReportableTransactionsContainer
 * serves as the empty container.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
	using VALNEVIK.Huxley.API.Entities;
	using VALNEVIK.Huxley.ApplicationServices.Container;
	using VALNEVIK.Huxley.ApplicationServices.Container.API;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.Model.Context.Base;

	public class ReviewReportableTransactionsContext : UIContextBusinessContainer<IReviewReportableTransactionsContainer, IReviewReportableTransactionsContainerService>, IReviewReportableTransactionsContext
	{
		public ReviewReportableTransactionsContext(IUICompanyFile companyFile) : base(companyFile)
		{
		}

		protected override IReviewReportableTransactionsContainer GetEmptyContainer()
		{
			return new ReviewReportableTransactionsContainer();
		}

		public IReviewReportableTransactionsContainer GetReportableTransactionsContainer(IReviewReportableTransactionsFilter reportableTransactionsFilter)
		{
			// The filter is passed to the service as given, and GetCacheState is read only when
			// InvokeContainerGet runs the lambda.
			this.InvokeContainerGet(() => this.ContainerService.GetReportableTransactionsContainer(this.GetCacheState(), reportableTransactionsFilter));

			return GetContainerObject();
		}
	}
}
