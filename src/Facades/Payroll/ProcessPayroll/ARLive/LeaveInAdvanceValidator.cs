/*
 * Checks that the number of leave-in-advance pay periods does not exceed one year's worth for the
 * payment frequency: 52 weekly, 26 fortnightly, 24 twice-monthly, 12 monthly or 4 quarterly. Each
 * breach produces an Error tied to LeaveInAdvancePeriod and the process-payroll view.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    internal class LeaveInAdvanceValidator
    {
        /// <summary>
        /// Returns an empty list when the period is within its limit or the frequency is none of
        /// the five checked. At most one error is added, because a frequency matches only one
        /// branch. No lower bound is checked here.
        /// </summary>
        public static IEnumerable<IUIValidationResult> Validate(UIPayRunLeaveInAdvance leaveInAdvance)
        {
            var validationResults = new List<IUIValidationResult>();
            // The property name is taken from the expression, so each result is attached to
            // LeaveInAdvancePeriod.
            var propertyName = ObjectDescriber.GetName<UIPayRunLeaveInAdvance, decimal>(f => f.LeaveInAdvancePeriod);

            // The limit is inclusive and the period is a decimal, so a weekly 52 passes while 52.5
            // or 53 fails.
            if (leaveInAdvance.PaymentFrequency == EmployeePaymentFrequency.Weekly
                && leaveInAdvance.LeaveInAdvancePeriod > 52)
            {
                validationResults.Add(new UIValidationResult(leaveInAdvance, propertyName, Severity.Error, UIValidationCode.PayRunLeaveInAdvance_InvalidNumberExceedsWeeklyPayPeriod, null, UIViewType.ProcessPayroll));
            }
            if (leaveInAdvance.PaymentFrequency == EmployeePaymentFrequency.Fortnightly
                && leaveInAdvance.LeaveInAdvancePeriod > 26)
            {
                validationResults.Add(new UIValidationResult(leaveInAdvance, propertyName, Severity.Error, UIValidationCode.PayRunLeaveInAdvance_InvalidNumberExceedsFortnightlyPayPeriod, null, UIViewType.ProcessPayroll));
            }
            // For example, a twice-monthly period of 25 exceeds 24 and gets the twice-monthly
            // error code.
            if (leaveInAdvance.PaymentFrequency == EmployeePaymentFrequency.TwiceMonthly
                && leaveInAdvance.LeaveInAdvancePeriod > 24)
            {
                validationResults.Add(new UIValidationResult(leaveInAdvance, propertyName, Severity.Error, UIValidationCode.PayRunLeaveInAdvance_InvalidNumberExceedsTwiceMonthlyPayPeriod, null, UIViewType.ProcessPayroll));
            }
            if (leaveInAdvance.PaymentFrequency == EmployeePaymentFrequency.Monthly
                && leaveInAdvance.LeaveInAdvancePeriod > 12)
            {
                validationResults.Add(new UIValidationResult(leaveInAdvance, propertyName, Severity.Error, UIValidationCode.PayRunLeaveInAdvance_InvalidNumberExceedsMonthlyPayPeriod, null, UIViewType.ProcessPayroll));
            }
            if (leaveInAdvance.PaymentFrequency == EmployeePaymentFrequency.Quarterly
                && leaveInAdvance.LeaveInAdvancePeriod > 4)
            {
                validationResults.Add(new UIValidationResult(leaveInAdvance, propertyName, Severity.Error, UIValidationCode.PayRunLeaveInAdvance_InvalidNumberExceedsQuarterlyPayPeriod, null, UIViewType.ProcessPayroll));
            }

            return validationResults;
        }
    }
}
