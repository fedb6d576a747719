// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    /// <summary>
    /// One bank account an employee's pay goes into, and how much of it.
    /// </summary>
    public interface IEmployeePaymentTemplateAllocation : IBusinessObject
    {
        string Bsb { get; set; }
        string BankAccountNumber { get; set; }
        string BankAccountName { get; set; }
        decimal Amount { get; set; }
    }
}
