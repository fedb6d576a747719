/*
 * Wraps jobs for a selection list. Each row shows a job's name, number, identifier and visibility,
 * and carries its own check state, read-only flag and entered amount. The list class only passes
 * its jobs to the base entity list. UIJobSelection reads job details from the wrapped job and adds
 * validation rules for Amount.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIJobSelectionList : UIEntityList<UIJobSelection, IJob>    
    {
        public UIJobSelectionList()
        {
        }

        public UIJobSelectionList(IEnumerable<IJob> jobList)
            : base(jobList)
        {
        }
    }

    public class UIJobSelection : UIEntity<IJob>, IUICheckable
    {
        public UIJobSelection(IJob job) : base(job)
        {
        }

        /// <summary>
        /// Held on the facade, not on the job; the two rules added in ExtendUIRules validate it.
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// Mirrors the job's IsVisible flag and has no setter.
        /// </summary>
        public bool IsActive
        {
            get { return BusinessObject.IsVisible; }
        }

        public string JobName
        {
            get { return BusinessObject.Name; }
        }

        public int JobNumber
        {
            // The job's Id is shown as its number.
            get { return BusinessObject.Id; }
        }

        public string Identifier
        {
            get { return BusinessObject.Identifier; }
        }

        public bool Checked { get; set; }

        public bool ReadOnly { get; set; }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            uiRules = base.ExtendUIRules(uiRules);
            var extendedRules = new List<IUIBusinessRuleDescriptor>();
            // If the base returns null, the list stays empty, so the two Amount rules are still
            // returned.
            if (uiRules != null)
            {
                extendedRules = new List<IUIBusinessRuleDescriptor>(uiRules);
            }

            // Caps Amount at 9999999999999.99; the next rule limits it to two decimal places.
            extendedRules.Add(new UIBusinessRuleDescriptor(
                           typeof(decimal),
                           "Amount",
                           "CommonBusinessRules.DecimalMaxValue",
                           "CommonBusinessRules.DecimalMaxValue",
                           new List<RuleParameter> { new RuleParameter { Name = "", Value = "9999999999999.99" } }));

            extendedRules.Add(new UIBusinessRuleDescriptor(
                         typeof(decimal),
                         "Amount",
                         "CommonBusinessRules.DecimalPrecision",
                         "CommonBusinessRules.DecimalPrecision",
                         new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = "2" } }));

            return extendedRules;
        }

    }
}
