/*
 * Loads pay employee containers, including the reversal of a given pay, and forwards two payroll
 * event calls. The pay run status and send-all calls return the service result directly and never
 * touch the container path.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
	using VALNEVIK.Huxley.API.Core;
	using VALNEVIK.Huxley.API.Core.Validation;
	using VALNEVIK.Huxley.API.Enums.Payroll;
	using VALNEVIK.Huxley.ApplicationServices.Container;
	using VALNEVIK.Huxley.ApplicationServices.Container.API;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.Model.Context.Base;

	public class PayEmployeeContext : UIContextBusinessContainer<IPayEmployeeContainer, IPayEmployeeContainerService>, IPayEmployeeContext
	{
		public PayEmployeeContext(IUICompanyFile companyFile)
			: base(companyFile)
		{
		}

		protected override IPayEmployeeContainer GetEmptyContainer()
		{
			return new PayEmployeeContainer();
		}

		public IPayEmployeeContainer GetReversalContainerObject(int id)
		{
			// GetCacheState is called inside the lambda, so it is read when InvokeContainerGet
			// runs the lambda, not when this method starts.
			this.InvokeContainerGet(() => this.ContainerService.GetReversalCompositeObjectById(this.GetCacheState(), id));
			return GetContainerObject();
		}

		public StpPayRunStatus GetStpPayRunStatus(int id, string authToken)
		{
			return this.ContainerService.GetStpPayRunStatus(id, authToken);
		}

		public ISendAllPayEventsContainerResult SendAllPayEvents(string authToken)
		{
			// A second service, for employee payment processing, is created on each call rather
			// than using ContainerService.
			var containerService = this.CreateService<IProcessEmployeePaymentsContainerService>();
			// The request carries the caller's token plus the user id and username taken from
			// CloudContext.
			var container = new SendAllPayEventsContainer { AuthToken = authToken, UserId = CloudContext.MyUserId, Username = CloudContext.LoggedInMyUsername };
            return containerService.ProcessSendAllPayEvents(container);
		}
	}
}
