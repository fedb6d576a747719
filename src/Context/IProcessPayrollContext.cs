/*
 * Extends the IProcessPayrollContainer business context with a filter-based loader and three
 * read-only properties exposing settings, a pay run and a result container; none of them can be
 * set through this interface.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IProcessPayrollContext : IUIContainerBusinessContext<IProcessPayrollContainer>    
    {
        IPayrollSettings PayrollSettings { get; }

        IPayRun PayRun { get; }

        IProcessPayrollResultContainer ProcessPayrollResultContainer { get; }

        IProcessPayrollContainer GetContainerObjectByFilter(IProcessPayrollFilter filter);
    }
}
