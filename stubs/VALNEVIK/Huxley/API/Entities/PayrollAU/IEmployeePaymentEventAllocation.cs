// Business-layer stand-in.
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    /// <summary>
    /// The part of a pay that goes to one bank account.
    /// </summary>
    public interface IEmployeePaymentEventAllocation : IBusinessObject
    {
        AllocationType AllocationType { get; set; }
        decimal AllocationAmount { get; set; }
        decimal CalculatedAmount { get; set; }
        IBankingDetails BankingDetails { get; set; }
    }
}
