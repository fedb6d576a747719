/*
 * Loads the activity log container for one provider card over a date range. Being a plain
 * UIContextContainer, it supplies no empty-container factory.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
	using System;

	using VALNEVIK.Huxley.ApplicationServices.Container.API;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.Model.Context.Base;

	public class ActivityLogContext : UIContextContainer<IActivityLogContainer, IActivityLogContainerService>
	{
		public ActivityLogContext(IUICompanyFile cf)
			: base(cf)
		{
		}

		public IActivityLogContainer GetActivityLogContainer(int providerCardId, DateTime fromDate, DateTime toDate)
		{
			// Unlike most loaders here, no cache state is passed; the card id and both dates go to
			// the service unchanged.
			this.InvokeContainerGet(() => this.ContainerService.GetActivityLogContainer(providerCardId, fromDate, toDate));

			return GetContainerObject();
		}
	}
}
