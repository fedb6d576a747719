// Business-layer stand-in.
namespace VALNEVIK.Huxley
{
    /// <summary>
    /// Codes of the payroll validation findings a screen shows as its own.
    /// </summary>
    public enum ValidationCodePayroll
    {
        PayrollPaymentTemplateMissingStatementText = 5000,
        PayrollPaymentTemplateStatementTextInvalidEntry,
    }
}
