/*
 * Exposes a pay run's dates, pay-period figures and tax table revision date for binding, writing
 * each change straight to the wrapped pay run and offering short-date strings for display. Its
 * validation adds up to two warnings to the base results. One fires when the tax table revision
 * date falls in a different payroll year from the payment date. The other is tied to a fixed rates
 * activation date.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;


using System.Linq.Expressions;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIPayRun : UIObject<IPayRun>
    {
        public UIPayRun(IPayRun payRunDocument) 
            : base(payRunDocument)
        {
        }

        public DateTime PaymentDate
        {
            get { return BusinessObject.PaymentDate; }
            set { BusinessObject.PaymentDate = value; }
        }

        public DateTime PayPeriodStart
        {
            get { return BusinessObject.PayPeriodStart; }
            set { BusinessObject.PayPeriodStart = value; }
        }

        /// <summary>
        /// Formats with ToShortDateString, so the text follows the current culture; the
        /// PayPeriodEnd and PaymentDate strings below do the same.
        /// </summary>
        public string PayPeriodStartString { get { return PayPeriodStart.ToShortDateString(); } }

        public DateTime PayPeriodEnd
        {
            get { return BusinessObject.PayPeriodEnd; }
            set { BusinessObject.PayPeriodEnd = value; }
        }

        public string PayPeriodEndString { get { return PayPeriodEnd.ToShortDateString(); } }

        public string PaymentDateString { get { return PaymentDate.ToShortDateString(); } }
        
        public decimal LeaveInAdvancePeriod
        {
            get { return BusinessObject.LeaveInAdvancePeriod; }
            set { BusinessObject.LeaveInAdvancePeriod = value; }
        }

        public decimal StandardPayPeriod
        {
            get { return BusinessObject.StandardPayPeriod; }
            set { BusinessObject.StandardPayPeriod = value; }
        }

        public bool IncludeStandardPay
        {
            get { return BusinessObject.IncludeStandardPay; }
            set { BusinessObject.IncludeStandardPay = value; }
        }

        public DateTime? TaxTableRevisionDate
        {
            get { return BusinessObject.TaxTableRevisionDate; }
            set { BusinessObject.TaxTableRevisionDate = value; }
        }

        #region "Overriden Methods"

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            // Base results are copied into a new list and the warnings are appended to it. Each
            // check runs when the whole object is validated (empty property name) or when only its
            // own property is.
            var modifiedResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            if (string.IsNullOrEmpty(wrappedPropertyName) || wrappedPropertyName == ObjectDescriber.GetName(() => TaxTableRevisionDate))
            {
                // No revision date means no comparison and no warning. Example: when
                // DateUtility.GetPayrollYear places the revision date and the payment date in
                // different payroll years, a PayrunTaxTableYearMismatch warning is added on
                // TaxTableRevisionDate.
                if (TaxTableRevisionDate.HasValue)
                {
                    if (DateUtility.GetPayrollYear(TaxTableRevisionDate.Value) !=
                        DateUtility.GetPayrollYear(PaymentDate))
                    {
                        modifiedResults.Add(
                            new UIValidationResult(this, ObjectDescriber.GetName(() => TaxTableRevisionDate),
                                VALNEVIK.Huxley.API.Core.Validation.Severity.Warning,
                                VALNEVIK.Huxley.API.ValidationCodes.PayrunTaxTableYearMismatch));
                    }
                }
            }

            // Fixed activation date for the newer rates, compared against both the payment date
            // and the machine's local clock.
            var iccVersion7ActiveFrom = new DateTime(2022, 7, 1);

            // Warns only while the local clock is still before the activation date and the payment
            // date is on or after it. For example, a payment dated past it and validated before
            // that date arrives gets PayDateIsIccVersion7RatesActiveDate; once the clock reaches
            // it, the warning stops.
            if (string.IsNullOrEmpty(wrappedPropertyName) ||
                wrappedPropertyName == ObjectDescriber.GetName(() => PaymentDate))
            {
                // UI is using current date time as timezone offset. 
                if (PaymentDate >= iccVersion7ActiveFrom && DateTime.Now < iccVersion7ActiveFrom)
                {
                    modifiedResults.Add(
                        new UIValidationResult(this, ObjectDescriber.GetName(() => PaymentDate),
                            VALNEVIK.Huxley.API.Core.Validation.Severity.Warning,
                            VALNEVIK.Huxley.API.ValidationCodes.PayDateIsIccVersion7RatesActiveDate));
                }
            }

            return modifiedResults;
        }

        #endregion
    }
}
