// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Enums.Payroll
{
    public enum PayLiabilityType
    {
        Deduction,
        Expense,
        SuperannuationAmount,
        Tax,
        None,
    }
}
