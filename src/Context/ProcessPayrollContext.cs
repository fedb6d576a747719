/*
 * Runs payroll processing through a context that holds three pieces of state: payroll settings,
 * the pay run and the process result container. Loading by filter stores the loaded container's
 * settings. Both processing paths pass the pay run and result fields by reference, so the service
 * can replace them, and the read-only properties expose whatever it left there. Payroll settings
 * are fetched from a settings service only when none are held yet.
 */
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Caching;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using System.Collections.Generic;


namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// A context which executes actions that require the use of an process payroll container
    /// </summary>
    public class ProcessPayrollContext
        : UIContextBusinessContainer<IProcessPayrollContainer, IProcessPayrollContainerService>, IProcessPayrollContext
    {
        private IPayrollSettings _payrollSettings;
        private IPayRun _payRun;
        private IProcessPayrollResultContainer _processPayrollResultContainer;

        public ProcessPayrollContext(IUICompanyFile companyFile) : base(companyFile) { }

        public ProcessPayrollContext(IUIContext context) : base(context) { }

        public IPayrollSettings PayrollSettings
        {
            get
            {
                // Lazy load. Once a non-null value is held it is reused, but if the service
                // returns null it is fetched again on the next read.
                if (_payrollSettings == null)
                    _payrollSettings = this.CreateService<IPayrollSettingsService>().GetPayrollSettings();
                return _payrollSettings;
            }
        }

        public IPayRun PayRun
        {
            get { return _payRun; }
        }

        public IProcessPayrollResultContainer ProcessPayrollResultContainer
        {
            get { return _processPayrollResultContainer;}
        }

        protected override void ExecuteProcessContainer(IProcessPayrollContainer container)
        {
            // Passing by ref hands the service the values from any earlier call and lets it assign
            // new ones, which PayRun and ProcessPayrollResultContainer then return.
            ContainerService.ProcessContainer(container, ref _payRun, ref _processPayrollResultContainer);
        }

        protected override bool ExecuteProcessContainerWithValidation(IProcessPayrollContainer container,
            List<IValidationResult> validationResults)
        {
            IEnumerable<IValidationResult> validationResultsFromService;
            var processed = ContainerService.ProcessContainer(container, out validationResultsFromService,
                ref _payRun, ref _processPayrollResultContainer);
            // The service's results are appended, so any entries already in the caller's list are
            // kept.
            validationResults.AddRange(validationResultsFromService);
            return processed;
        }

        protected override IProcessPayrollContainer GetEmptyContainer()
        {
            return new ProcessPayrollContainer();
        }

        /// <summary>
        /// Gets an edit container object that is populated for a given filter
        /// </summary>
        /// <param name="filter">Process payroll filter</param>
        /// <returns>Process Payroll Container</returns>
        public IProcessPayrollContainer GetContainerObjectByFilter(IProcessPayrollFilter filter)
        {
            InvokeContainerGet(() => ContainerService.GetContainerObjectByFilter(GetCacheState(), filter));
            var processPayrollContainer = GetContainerObject();
            // This overwrites any settings held before. If the loaded container carries null
            // settings, the next PayrollSettings read fetches from the service.
            _payrollSettings = processPayrollContainer.PayrollSettings;
            return processPayrollContainer;
        }
    }
}
