/*
 * Wraps a payment template line that carries an amount and hours as well as a leave period. It
 * adds two required-date rules for the leave start and end. The dates are exposed both as non-null
 * values for the editors and as nullable values for validation, and either form writes back to the
 * same entity dates. When either nullable date is validated and the user has asked to be warned
 * about post-dated transactions, a start date later than today adds a confirmation warning.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    using System;
    using System.Collections.Generic;
    using API.Base;
    using Huxley.API.Core.Validation;
    using Huxley.API.Entities.PayrollAU;
    using API.Enums;
    using Framework.BusinessRules;
    using Huxley.Utilities;

    public class UIEmployeePaymentTemplateFinancialAndHourlyLine : UIEmployeePaymentTemplateFinancialLine
    {

        public UIEmployeePaymentTemplateFinancialAndHourlyLine(IEmployeePaymentTemplateFinancialAndHourlyLine detailsLine)
            : base(detailsLine)
        {
        }

        #region Properties

        public new IEmployeePaymentTemplateFinancialAndHourlyLine BusinessObject
        {
            get
            {
                return base.BusinessObject as IEmployeePaymentTemplateFinancialAndHourlyLine;
            }
        }

        #endregion
        #region Overrides

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // The base rules may be null; any that exist are copied first, so the two date rules
            // are appended after them.
            var commonRules = base.ExtendUIRules(uiRules);

            var allRules = new List<IUIBusinessRuleDescriptor>();

            if (commonRules != null)
            {
                allRules.AddRange(commonRules);
            }

            // Both date rules are attached to the non-null leave properties, which their
            // attributes map to the entity's StartDate and EndDate.
            allRules.Add(new UIBusinessRuleDescriptor(GetType(), "LeaveStarted", "CommonRules.DateTimeRequired", "CommonBusinessRules.DateTimeRequired", new List<RuleParameter>()));
            allRules.Add(new UIBusinessRuleDescriptor(GetType(), "LeaveEnded", "CommonRules.DateTimeRequired", "CommonBusinessRules.DateTimeRequired", new List<RuleParameter>()));

            return allRules;
        }
        #endregion

        #region Properties

        public override decimal? Hours
        {
            get
            {
                return BusinessObject.Hours;
            }
            set
            {
                // A null value is stored as zero, as the hourly line does.
                BusinessObject.Hours = value ?? 0m;
            }
        }

        [BusinessEntityPropertyMapping("StartDate")]
        public DateTime LeaveStarted
        {
            get
            {
                // A missing date is shown as the current client time but not saved; it reaches the
                // entity only when the setter runs.
                return BusinessObject.StartDate ?? DateUtility.NowForClient();
            }
            set
            {
                BusinessObject.StartDate = value;
            }
        }

        /// <summary>
        /// The attribute names EndDate as a related property, and EndDate names StartDate in turn.
        /// </summary>
        [SecondaryValidationPropertyMapping("EndDate")]
        public DateTime? StartDate
        {
            get
            {
                return BusinessObject.StartDate;
            }
            set
            {
                BusinessObject.StartDate = value;
            }
        }

        [BusinessEntityPropertyMapping("EndDate")]
        public DateTime LeaveEnded
        {
            get
            {
                // Same fallback as LeaveStarted: an empty end date reads as now without being
                // stored.
                return BusinessObject.EndDate ?? DateUtility.NowForClient();
            }
            set
            {
                BusinessObject.EndDate = value;
            }
        }

        [SecondaryValidationPropertyMapping("StartDate")]
        public DateTime? EndDate
        {
            get
            {
                return BusinessObject.EndDate;
            }
            set
            {
                BusinessObject.EndDate = value;
            }
        }

        #endregion

        #region Public Methods

        public void InjectBusinessObject(IEmployeePaymentTemplateFinancialAndHourlyLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion

        #region Overrides

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            // The base results are copied into a new list so the warning can be appended to it.
            var allResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            if (wrappedPropertyName == "StartDate" || wrappedPropertyName == "EndDate")
            {
                if (Context.UserPreferences.WarnBeforeRecordingPostDatedTransactions)
                {
                    // Only the date part of the start date is compared, even when EndDate is the
                    // property being validated. With today the 10th, a start on the 11th warns and
                    // a start on the 10th does not.
                    if (StartDate.HasValue && (StartDate.Value.Date.CompareTo(DateUtility.TodayForClient()) > 0))
                    {
                        allResults.Add(new UIValidationResult(this, wrappedPropertyName, Severity.Warning, UIValidationCode.ConfirmPostDated, null, UIViewType.Default));
                    }
                }
            }

            return allResults;
        }

        #endregion
    }
}
