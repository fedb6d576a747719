/*
 * Holds a pay run's standard-pay and leave-in-advance periods on the wrapped object and builds
 * frequency-specific labels from EmployeePaymentFrequencyHelper. Its validation adds the results
 * of LeaveInAdvanceValidator to the base results.
 */
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIPayRunLeaveInAdvance : UIObject<IPayRunLeaveInAdvance>
    {
        public UIPayRunLeaveInAdvance(IPayRunLeaveInAdvance leaveInAdvance) 
            : base(leaveInAdvance)
        {
        }

        public decimal StandardPayPeriod
        {
            get { return base.BusinessObject.StandardPayPeriod; }
            set { this.BusinessObject.StandardPayPeriod = value; }
        }

        public decimal LeaveInAdvancePeriod
        {
            get { return base.BusinessObject.LeaveInAdvancePeriod; }
            set { this.BusinessObject.LeaveInAdvancePeriod = value; }
        }

        /// <summary>
        /// Kept on this wrapper only; each label below reads it.
        /// </summary>
        public EmployeePaymentFrequency PaymentFrequency { get; set; }

        public string TotalPayPeriodText
        {
            get
            {
                // The frequency text is lowercased here and in LeaveInfoText because it sits
                // mid-sentence. LeaveInAdvanceText and StandardPayText keep its casing at the
                // start of the label.
                return $"Total {EmployeePaymentFrequencyHelper.GetText(PaymentFrequency).ToLower()} in this pay:";
            }
        }

        public string LeaveInAdvanceText
        {
            get { return $"{EmployeePaymentFrequencyHelper.GetText(PaymentFrequency)} of leave in advance:"; }
        }

        public string StandardPayText
        {
            get { return $"{EmployeePaymentFrequencyHelper.GetText(PaymentFrequency)} of standard pay:"; }
        }

        public string LeaveInfoText
        {
            get
            {
                return $"Enter the number of {EmployeePaymentFrequencyHelper.GetText(PaymentFrequency).ToLower()} in this pay:";
            }
        }

        public decimal TotalLeaveInPayPeriod
        {
            get
            {
                // Example: 2 standard periods plus 1 period of leave in advance gives 3.
                return base.BusinessObject.StandardPayPeriod + base.BusinessObject.LeaveInAdvancePeriod;
            }
        }

        public bool IsLeaveInAdvanceAllow
        {
            get
            {
                // True when either period is non-zero, negative values included; both zero gives
                // false.
                return StandardPayPeriod != 0 || LeaveInAdvancePeriod != 0;
            }
        }

        #region Overrriden Methods

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var modifiedResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));
            // The validator runs on every call, whatever property name is being validated.
            modifiedResults.AddRange(LeaveInAdvanceValidator.Validate(this));

            return modifiedResults;
        }

        #endregion
    }
}
