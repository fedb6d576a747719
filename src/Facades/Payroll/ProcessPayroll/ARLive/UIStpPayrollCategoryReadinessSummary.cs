/*
 * Carries one payroll-category STP readiness issue: the category's id, name and group type, plus
 * its error, details and kind. All are set once in the constructor and only derived types can
 * change them.
 */
using VALNEVIK.Huxley.API.SingleTouchPayroll;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIStpPayrollCategoryReadinessSummary : IUIStpReadinessSummary
    {
        public string Id { get; protected set; }
        public string Error { get; protected set; }
        public string Details { get; protected set; }
        public string Kind { get; protected set; }
        public PayrollCategoryGroupType PayrollCategoryGroupType { get; protected set; }
        public string CategoryName { get; protected set; }

        /// <summary>
        /// As in the employer summary, customError goes to Details and error to Error;
        /// payrollCategoryType fills PayrollCategoryGroupType.
        /// </summary>
        public UIStpPayrollCategoryReadinessSummary(string id, string customError, string error, string kind, PayrollCategoryGroupType payrollCategoryType, string categoryName)
        {
            Id = id;
            Error = error;
            Details = customError;
            Kind = kind;
            PayrollCategoryGroupType = payrollCategoryType;
            CategoryName = categoryName;
        }
    }
}
