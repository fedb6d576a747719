/*
 * Wraps a job lookup as a checkable, optionally read-only row that also carries an Amount entered
 * in the UI. The job's name, number, identifier and active flag are read from the lookup. On top
 * of the base rules, Amount gets a maximum-value rule and a two-decimal precision rule.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIJobSelection : UIObject<IJobLookup>, IUICheckable
    {
        #region Ctor

        public UIJobSelection(IJobLookup job) : base(job) { }

        #endregion

        #region Public Properties

        /// <summary>
        /// Kept on this wrapper only; it is not written to the job lookup.
        /// </summary>
        public decimal Amount { get; set; }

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
            get { return BusinessObject.Id; }
        }

        public string Identifier
        {
            get { return BusinessObject.Identifier; }
        }

        public bool Checked { get; set; }

        public bool ReadOnly { get; set; }

        #endregion

        #region "Overriden Methods"

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            uiRules = base.ExtendUIRules(uiRules);

            // Copies the base rules into a new list so nothing is added to the sequence the base
            // returned. A null base result leaves just the two Amount rules below.
            var modifiedrules = new List<IUIBusinessRuleDescriptor>();
            if (uiRules != null)
            {
                modifiedrules = new List<IUIBusinessRuleDescriptor>(uiRules);
            }

            // Rule parameters are passed as strings: here the largest allowed Amount, and in the
            // next rule the number of decimal places.
            modifiedrules.Add(new UIBusinessRuleDescriptor(typeof (decimal), "Amount", "CommonBusinessRules.DecimalMaxValue",
                                                           "CommonBusinessRules.DecimalMaxValue",
                                                           new List<RuleParameter> {new RuleParameter {Name = "", Value = "9999999999999.99" }}));
            modifiedrules.Add(new UIBusinessRuleDescriptor(typeof (decimal), "Amount", "CommonBusinessRules.DecimalPrecision",
                                                           "CommonBusinessRules.DecimalPrecision",
                                                           new List<RuleParameter> {new RuleParameter {Name = string.Empty, Value = "2"}}));
            return modifiedrules;
        }
        #endregion
    }
}
