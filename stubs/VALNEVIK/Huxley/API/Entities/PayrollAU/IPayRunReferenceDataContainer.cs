// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    /// <summary>
    /// What a pay run's templates are built from: the payroll details of the employees it pays.
    /// </summary>
    public interface IPayRunReferenceDataContainer
    {
        IList<IEmployeePayrollDetails> EmployeePayrollDetails { get; set; }
    }
}
