using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    /// <summary>
    /// Used in the HuxleyUI.Domain.Helper to allow the same processing to occur on rows in an employee's 
    /// individual payment and when processing a group of payments
    /// </summary>
    public interface IUIEmployeePaymentEventLineBase 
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
        /// Lookup entity decribing the payroll category
        /// </summary>
        UIPayrollCategory PayrollCategory { get; set; }

        /// <summary>
        /// A custom descruption for the line in the payment
        /// </summary>
        string Description { get; }

        /// <summary>
        /// The id component of the Account
        /// </summary>
        int AccountId { set; get; }

        /// <summary>
        /// The amount for the selected row
        /// </summary>
        decimal Amount { set; get; }

        /// <summary>
        /// The account number for a row when an account is present
        /// </summary>
        string AccountNumber { get; }

        /// <summary>
        /// The account name for a row when an account is present
        /// </summary>
        string AccountName { get; }
    }
}
