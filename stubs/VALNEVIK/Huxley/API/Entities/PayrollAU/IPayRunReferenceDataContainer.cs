// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    /// <summary>
    /// What a pay run's templates are built from: the payroll details of the employees it pays and
    /// the payroll categories their lines use, each by id.
    /// </summary>
    public interface IPayRunReferenceDataContainer
    {
        IDictionary<int, IEmployeePayrollDetails> EmployeePayrollDetails { get; set; }
        IDictionary<int, IPayrollCategoryBase> PayrollCategories { get; set; }
    }
}
