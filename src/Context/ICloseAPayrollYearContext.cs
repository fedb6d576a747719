using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// ICloseAPayrollYearContext
    /// </summary>
    public interface ICloseAPayrollYearContext : IUIContainerContext<ICloseAPayrollYearContainer>
    {
        /// <summary>
        /// Closes A Payroll Year.
        /// </summary>
        /// <param name="newYear">New Year</param>
        void CloseAPayrollYear(int newYear);
    }
}
