/*
 * Adapts the shared business-container context to a container whose processing also yields the id
 * of a saved schedule. The base class drives the processing flow, and this subclass supplies an
 * empty container. It routes both processing paths, with and without validation, to the container
 * service. Each path writes the returned id straight into a field that callers read afterwards.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    using VALNEVIK.Huxley.ApplicationServices.Container;

    public class CreateCopyContext : UIContextBusinessContainer<ICreateCopyContainer, ICreateCopyContainerService>
    {
        /// <summary>
        /// Written by either processing override through an out argument, and stays 0 until one of
        /// them runs.
        /// </summary>
        int _lastSavedScheduleId;

        public CreateCopyContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }
        protected override ICreateCopyContainer GetEmptyContainer()
        {
            return new CreateCopyContainer();
        }

        /// <summary>
        /// Holds only the result of the most recent processing call on this context instance.
        /// </summary>
        public int LastSavedScheduleId
        {
            get { return _lastSavedScheduleId; }
        }

        protected override void ExecuteProcessContainer(ICreateCopyContainer container)
        {
            ContainerService.ProcessContainer(container, out _lastSavedScheduleId);
        }

        protected override bool ExecuteProcessContainerWithValidation(ICreateCopyContainer container,
            List<IValidationResult> validationResults)
        {
            IEnumerable<IValidationResult> validationResultsList;

             // The id field is assigned even when processing fails, since an out argument is
             // always set by the callee.
             var success = ContainerService.ProcessContainer(container, out validationResultsList, out _lastSavedScheduleId);
            // Results are appended rather than replacing the list, so entries the caller already
            // added are kept.
            validationResults.AddRange(validationResultsList);

            return success;
        }
    }
}
