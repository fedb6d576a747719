// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// A payroll category as a pay run checks it: with the hourly wages categories an entitlement is linked to.
    /// </summary>
    public interface IPayrollCategoryValidationProjection : IPayrollCategoryBase
    {
        IList<int> LinkedHourlyWagesPayrollCategoryIds { get; }
    }
}
