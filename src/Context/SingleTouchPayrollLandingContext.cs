namespace VALNEVIK.Huxley.UI.Model.Context
{
	using System.Collections.Generic;

	using VALNEVIK.Huxley.API.ApplicationServices.Container;
	using VALNEVIK.Huxley.API.Core.Validation;
	using VALNEVIK.Huxley.API.Enums;
	using VALNEVIK.Huxley.ApplicationServices.Container;
	using VALNEVIK.Huxley.ApplicationServices.Container.API;
	using VALNEVIK.Huxley.ApplicationServices.Security.API;
	using VALNEVIK.Huxley.ApplicationServices.Utilities;
	using VALNEVIK.Huxley.UI.API.Base;
	using VALNEVIK.Huxley.UI.Model.Context.Base;

	/// <summary>
	/// Landing context for payroll reporting, handling onboarding results, pay event submission and
	/// readiness checks.
	/// </summary>
	public class SingleTouchPayrollLandingContext : UIContextBusinessContainer<ISingleTouchPayrollContainer, ISingleTouchPayrollContainerService>, ISingleTouchPayrollLandingContext
	{
		public SingleTouchPayrollLandingContext(IUICompanyFile companyFile) : base(companyFile)
		{
		}

		/// <summary>
		/// Order matters: the property is saved first, then the cached container and
		/// company-property objects are reset, and only then is the container fetched again.
		/// Fetching before the resets would return the stale registration state.
		/// </summary>
		public void ProcessStpOnboardingResult(bool isOnboardingSuccessful)
		{
			// Update the file's property
			this.ContainerService.UpdateIsStpRegisteredCompanyPropertyService(isOnboardingSuccessful);

			// The container is cached so need to reset it to ensure we get the update file property
			this.ResetContainer();

			// Call ResetCachedObject with the SetType.CompanyFileProperty to update the SalaryAndWages object and the isStpRegisteredCompany property as well.
			this.ResetCachedObjects(SetType.CompanyFileProperty);

			// We must redraw the SingleTouchPayrollLayout after processing the onboarding result to display the latest information
			this.GetContainerObject();
		}

		public ISendAllPayEventsContainerResult SendAllPayEvents(string authToken)
		{
			var containerService = this.CreateService<IProcessEmployeePaymentsContainerService>();
			var container = new SendAllPayEventsContainer { AuthToken = authToken, UserId = this.CloudContext.MyUserId, Username = this.CloudContext.LoggedInMyUsername };
            return containerService.ProcessSendAllPayEvents(container);
		}
		
		/// <summary>
		/// A new unfiltered container is built so the check runs over everything rather than over
		/// cached state.
		/// </summary>
		public IEnumerable<IValidationResult> DoReadinessCheck()
		{
			var container = new SingleTouchPayrollContainer();
			return ContainerService.GetValidationResults(container);
		}
	}
}
