// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    /// <summary>
    /// Saves a copy of a template on a schedule and tells the id of the saved schedule.
    /// </summary>
    public interface ICreateCopyContainerService : IObjectContainerBusinessService<ICreateCopyContainer>
    {
        void ProcessContainer(ICreateCopyContainer container, out int scheduleId);
        
        bool ProcessContainer(ICreateCopyContainer container, out IEnumerable<IValidationResult> validationResults, out int scheduleId);
    }
}
