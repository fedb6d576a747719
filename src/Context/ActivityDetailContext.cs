/*
 * Loads activity detail containers for one company file, either an existing record by id or a new
 * one, each for a current and a previous year index. Both loaders run the service call through the
 * inherited InvokeContainerGet and then return what GetContainerObject yields, not the service
 * call's own result.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
	using VALNEVIK.Huxley.ApplicationServices.Container;
	using VALNEVIK.Huxley.ApplicationServices.Container.API;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.Model.Context.Base;

	public class ActivityDetailContext : UIContextBusinessContainer<IActivityDetailContainer, IActivityDetailContainerService>, IActivityDetailContext
	{
		public ActivityDetailContext(IUICompanyFile companyFile)
			: base(companyFile)
		{
		}

		protected override IActivityDetailContainer GetEmptyContainer()
		{
			return new ActivityDetailContainer();
		}

		public IActivityDetailContainer GetContainerObject(int id, int currentYearIndex, int previousYearIndex)
		{
			// The cache state is read here, before the lambda is built, so the service gets the
			// value current when this method was entered, not when InvokeContainerGet runs the
			// lambda.
			var cacheState = this.GetCacheState();
			this.InvokeContainerGet(() => this.ContainerService.GetContainerObject(cacheState, id, currentYearIndex, previousYearIndex));
			return GetContainerObject();
		}

		public IActivityDetailContainer GetNewContainerObject(int currentYearIndex, int previousYearIndex)
		{
			var cacheState = this.GetCacheState();
			this.InvokeContainerGet(() => this.ContainerService.GetNewContainerObject(cacheState, currentYearIndex, previousYearIndex));
			return GetContainerObject();
		}
	}
}
