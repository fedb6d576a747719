/*
 * A financial line that also carries hours and leave start and end dates. StartDate and EndDate
 * expose the stored nullable values. LeaveStarted and LeaveEnded give non-null views that show the
 * client's current time when no date is stored. ExtendUIRules adds a required date-time rule for
 * each of those two views on top of the inherited rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    public class UIEmployeePaymentEventFinancialAndHourlyLine : UIEmployeePaymentEventFinancialLine
    {
        public UIEmployeePaymentEventFinancialAndHourlyLine(IEmployeePaymentEventFinancialAndHourlyLine detailsLine) : base(detailsLine)
        {
        }

        public new IEmployeePaymentEventFinancialAndHourlyLine BusinessObject { get { return base.BusinessObject as IEmployeePaymentEventFinancialAndHourlyLine; } }
        /// <summary>
        /// A null assignment stores 0, so after setting null a read returns 0 rather than null.
        /// </summary>
        public override decimal? Hours { get { return BusinessObject.Hours; } set { BusinessObject.Hours = value == null ? 0 : value.Value; } }

        #region Leave

        public DateTime? StartDate { get { return BusinessObject.StartDate; } set { BusinessObject.StartDate = value; } }
        public DateTime? EndDate { get { return BusinessObject.EndDate; } set { BusinessObject.EndDate = value; } }
        [BusinessEntityPropertyMapping("StartDate")]
        public DateTime LeaveStarted { get { return BusinessObject.StartDate == null ? DateUtility.NowForClient() : BusinessObject.StartDate.Value; } set { BusinessObject.StartDate = value; } }
        [BusinessEntityPropertyMapping("EndDate")]
        public DateTime LeaveEnded { get { return BusinessObject.EndDate == null ? DateUtility.NowForClient() : BusinessObject.EndDate.Value; } set { BusinessObject.EndDate = value; } }
        #endregion

        #region Methods
        public new void InjectBusinessObject(IEmployeePaymentEventFinancialAndHourlyLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
        #endregion

        /// <summary>
        /// Copies the base rules into a new list, treating a null base result as empty, then
        /// appends the two leave-date rules.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(
            IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var existingRule = base.ExtendUIRules(uiRules);
            var rules = new List<IUIBusinessRuleDescriptor>();

            if (existingRule != null)
            {
                rules.AddRange(existingRule);
            }

            // The rule is registered against the runtime type from GetType, so subclasses get it
            // under their own type.
            rules.Add(
                new UIBusinessRuleDescriptor(
                    this.GetType(),
                    "LeaveStarted",
                    "CommonRules.DateTimeRequired",
                    "CommonBusinessRules.DateTimeRequired",
                    new List<RuleParameter>()));

            // Rule for LeaveEnded, built the same way as the LeaveStarted rule.
            rules.Add(
                new UIBusinessRuleDescriptor(
                    this.GetType(),
                    "LeaveEnded",
                    "CommonRules.DateTimeRequired",
                    "CommonBusinessRules.DateTimeRequired",
                    new List<RuleParameter>()));

            return rules;
        }

    }
}
