// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Enums.Payroll
{
    public enum EmployeePaymentFrequency
    {
        Weekly,
        Fortnightly,
        TwiceMonthly,
        Monthly,
        Quarterly,
        OneTime,
    }
}
