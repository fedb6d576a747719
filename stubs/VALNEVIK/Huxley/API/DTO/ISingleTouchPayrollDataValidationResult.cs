// Business-layer stand-in.
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.DTO
{
    /// <summary>
    /// The single touch payroll check of a pay run's data: on the business, the pay run and each
    /// employee.
    /// </summary>
    public interface ISingleTouchPayrollDataValidationResult
    {
        IPayrunValidationErrors BusinessErrors { get; set; }
        IPayrunValidationErrors PayrunErrors { get; set; }
        List<IEmployeePayrunValidationErrors> EmployeeErrors { get; set; }
    }
}
