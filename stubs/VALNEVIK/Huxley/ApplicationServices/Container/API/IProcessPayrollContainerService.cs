// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IProcessPayrollContainerService : IObjectContainerBusinessService<IProcessPayrollContainer>
    {
        ICompositeObject<IProcessPayrollContainer> GetContainerObjectByFilter(IEnumerable<IObjectSetVersion> objectSetVersions, IProcessPayrollFilter filter);
    
        void ProcessContainer(IProcessPayrollContainer container, ref IPayRun payRun, ref IProcessPayrollResultContainer result);
    
        bool ProcessContainer(IProcessPayrollContainer container, out IEnumerable<IValidationResult> validationResults, ref IPayRun payRun, ref IProcessPayrollResultContainer result);
    }
}
