/*
 * Maps a payment frequency to the resource text naming its pay-period unit, such as weeks or
 * quarters. Any frequency other than the five handled yields an empty string.
 */
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public static class EmployeePaymentFrequencyHelper
    {
        public static string GetText(this EmployeePaymentFrequency frequency)
        {
            if (frequency == EmployeePaymentFrequency.Weekly)
                return Languages.SelectPayPeriod_Weeks;
            if (frequency == EmployeePaymentFrequency.Fortnightly)
                return Languages.SelectPayPeriod_Fortnights;
            if (frequency == EmployeePaymentFrequency.TwiceMonthly)
                return Languages.SelectPayPeriod_TwiceMonthlyPeriods;
            if (frequency == EmployeePaymentFrequency.Monthly)
                return Languages.SelectPayPeriod_Months;
            if (frequency == EmployeePaymentFrequency.Quarterly)
                return Languages.SelectPayPeriod_Quarters;

            // Reached for any unlisted member or undefined numeric value of the enum.
            return string.Empty;
        }
    }
}
