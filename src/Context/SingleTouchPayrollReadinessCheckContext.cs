/*
 * Runs single touch payroll readiness checks by building a throwaway SingleTouchPayrollContainer
 * and asking the service for its validation results. Neither method goes through
 * InvokeContainerGet or GetContainerObject, so no container is loaded through the base class.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
	using System.Collections.Generic;

	using VALNEVIK.Huxley.API.ApplicationServices.Container;
	using VALNEVIK.Huxley.API.Core.Validation;
	using VALNEVIK.Huxley.ApplicationServices.Container;
	using VALNEVIK.Huxley.ApplicationServices.Container.API;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.Model.Context.Base;

	public class SingleTouchPayrollReadinessCheckContext : UIContextBusinessContainer<ISingleTouchPayrollContainer, ISingleTouchPayrollContainerService>, ISingleTouchPayrollReadinessCheckContext
	{
		public SingleTouchPayrollReadinessCheckContext(IUICompanyFile companyFile) : base(companyFile)
		{
		}

		public IEnumerable<IValidationResult> DoReadinessCheck()
		{
			var container = new SingleTouchPayrollContainer();
			return this.ContainerService.GetValidationResults(container);
		}

		public IEnumerable<IValidationResult> DoFilteredReadinessCheck(ISingleTouchPayrollReadinessCheckFilter filter)
		{
			// Only the filter differs from DoReadinessCheck, whose container leaves
			// SingleTouchPayrollReadinessCheckFilter at its default.
			var container = new SingleTouchPayrollContainer { SingleTouchPayrollReadinessCheckFilter = filter };
			return this.ContainerService.GetValidationResults(container);
		}
	}
}
