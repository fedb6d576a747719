/*
 * Base wrapper for payment template lines measured in hours, with logical order 1. Hours and the
 * optional start and end dates pass straight through to the business object, and a cleared hours
 * value is stored as zero. When either date is validated and the user preference asks for it, a
 * start date after today adds a warning asking the user to confirm a post-dated entry.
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

    public class UIEmployeePaymentTemplateHourlyLine : UIEmployeePaymentTemplateLineBase
    {
        #region Constructors

        public UIEmployeePaymentTemplateHourlyLine(IEmployeePaymentTemplateHourlyLine detailsLine)
            : base(detailsLine)
        {
        }
        #endregion

        #region Properties

        public new IEmployeePaymentTemplateHourlyLine BusinessObject
        {
            get
            {
                return base.BusinessObject as IEmployeePaymentTemplateHourlyLine;
            }
        }

        #endregion

        public override int LogicalOrder
        {
            get
            {
                return 1;
            }
        }

        [BusinessEntityPropertyMapping("Hours")]
        public override decimal? Hours
        {
            get
            {
                return BusinessObject.Hours;
            }
            set
            {
                // Clearing the hours stores zero, so later reads return 0 rather than null.
                BusinessObject.Hours = value ?? decimal.Zero;
            }
        }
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

        #region Public Methods

        public void InjectBusinessObject(IEmployeePaymentTemplateHourlyLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion

        #region Overrides

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            // The base results are copied into a new list before anything is added.
            var allResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            // Other properties get only the base results.
            if (wrappedPropertyName == "StartDate" || wrappedPropertyName == "EndDate")
            {
                if (Context.UserPreferences.WarnBeforeRecordingPostDatedTransactions)
                {
                    // Only the start date is checked, by its date part: a start of tomorrow warns,
                    // a start of today or earlier does not, and a missing start never warns.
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
