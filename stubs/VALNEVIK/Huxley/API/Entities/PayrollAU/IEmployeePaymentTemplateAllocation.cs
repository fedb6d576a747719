// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    /// <summary>
    /// One bank account an employee's pay goes into, and how much of it.
    /// </summary>
    public interface IEmployeePaymentTemplateAllocation : IBusinessObject
    {
        decimal Amount { get; set; }
        AllocationType AllocationType { get; set; }
        decimal AllocationAmount { get; set; }
        IBankingDetails BankingDetails { get; set; }
    }
}
