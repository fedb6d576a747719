/*
 * Binds activity slip containers to their service, built either from a company file or from an
 * existing UI context. Beyond construction it only supplies a fresh ActivitySlipContainer as its
 * empty container.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
	using VALNEVIK.Huxley.API.Core;
	using VALNEVIK.Huxley.ApplicationServices.Container;
	using VALNEVIK.Huxley.ApplicationServices.Container.API;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.Model.Context.Base;

	public class ActivitySlipContext : UIContextBusinessContainer<IActivitySlipContainer, IActivitySlipContainerService>, IActivitySlipContext
	{
		public ActivitySlipContext(IUICompanyFile companyFile)
			: base(companyFile)
		{
		}

		public ActivitySlipContext(IUIContext context)
			: base(context)
		{
		}

		protected override IActivitySlipContainer GetEmptyContainer()
		{
			return new ActivitySlipContainer();
		}
	}
}
