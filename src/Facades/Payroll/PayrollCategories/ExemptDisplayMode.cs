/*
 * Enumerates the five payroll category kinds an exempt display can be set to.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public enum ExemptDisplayMode
    {
        Wages,
        Expense,
        Deduction,
        Entitlement,
        Superannuation
    }
}
