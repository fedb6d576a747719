using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    /// <summary>
    /// Groups shown in the payment template's left column. The order of the members sets their
    /// numeric values.
    /// </summary>
    public enum EmployeePaymentTemplateLineTypes
    {
        SalaryWages,

        HourlyWages,

        Entitlements,

        Deductions,

        Expenses,

        Taxes,
    }

    /// <summary>
    /// Template row contract. Unlike the payment event line, it carries a read-only STP category,
    /// and Amount may hold either an amount or a rate.
    /// </summary>
    public interface IUIEmployeePaymentTemplateLineBase
    {
        /// <summary>
        /// Valid values determine the left column grouping where the row would be displayed
        /// </summary>
        EmployeePaymentTemplateLineTypes LineType { get; }

        /// <summary>
        /// The id component of PayrollCategory
        /// </summary>
        int PayrollCategoryId { set; get; }

        /// <summary>
        /// Valid values are used to determine the class (HourlyWages, SalaryWages etc) to be used when reporting the payment to the ATO
        /// </summary>
        STPCategory StpCategory { get; }

        /// <summary>
        /// A custom descruption for the line in the template payment
        /// </summary>
        string Description { get; }

        /// <summary>
        /// The id component of the Account
        /// </summary>
        int AccountId { set; get; }

        /// <summary>
        /// The amount or rate for the seleted row
        /// </summary>
        decimal Amount { set; get; }

        /// <summary>
        /// The account number for a row when an account is defined
        /// </summary>
        string AccountNumber { get; }

        /// <summary>
        /// The account name for a row when an account is defined
        /// </summary>
        string AccountName { get; }
    }
}
