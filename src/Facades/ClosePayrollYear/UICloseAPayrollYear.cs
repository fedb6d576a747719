/*
 * Wraps a payroll-year-closing business object for the UI, exposing the year being closed and the
 * year being opened. Setting NewYear accepts either a full year or a two-digit shorthand, writes
 * the result through to the business object and raises a change notice. DateFrom, DateTo and
 * LaunchSuperRateChangeAssistant are all computed from that stored year on each read.
 * ExtendUIRules adds a 0 to 9999 range on NewYear to whatever rules the base supplies.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ClosePayrollYear
{
    using System.Collections.Generic;

    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Framework.BusinessRules;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.Utilities;

    public class UICloseAPayrollYear : UIObject<ICloseAPayrollYear>
    {
        public UICloseAPayrollYear(ICloseAPayrollYear busObj)
            : base(busObj)
        {
        }

        public int NewYear
        {
            get
            {
                return BusinessObject.NewYear;
            }

            set
            {
                int year = value;
                // Inputs 0 to 99 count as two-digit years in the client's current century: with a
                // client date in 2024, 2024 / 100 * 100 gives 2000, so 15 becomes 2015. Any other
                // value, including 100 or a negative one, passes through unchanged.
                if (value >= 0 && value <= 99)
                {
                    year = (DateUtility.NowForClient().Year / 100 * 100) + value;
                }

                // The change notice is raised only when the resolved year differs from the stored
                // one, so entering 15 when 2015 is already stored raises nothing.
                if (BusinessObject.NewYear != year)
                {
                    BusinessObject.NewYear = year;
                    InvokeUIPropertyChanged("NewYear");
                }
            }
        }

        public bool LaunchSuperRateChangeAssistant
        {
            get
            {
                // True only when the stored year is exactly 2015; it is recomputed on each read
                // and gets no change notice of its own.
                return this.NewYear == 2015;
            }
        }

        public int OldYear
        {
            get
            {
                return BusinessObject.OldYear;
            }

            set
            {
                // Written straight through with no change notice, unlike NewYear.
                BusinessObject.OldYear = value;
            }
        }

        public System.DateTime DateFrom
        {
            get
            {
                return DateUtility.PayrollYearStartDate(this.NewYear);
            }
        }

        public System.DateTime DateTo
        {
            get
            {
                return DateUtility.PayrollYearEndDate(this.NewYear);
            }
        }

        #region UIValidation Methods

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var baseUiRules = base.ExtendUIRules(uiRules);

            var currentRules = new List<IUIBusinessRuleDescriptor>();
            // The base may return null, so base rules are copied only when present before the two
            // NewYear range rules are appended.
            if (baseUiRules != null)
                currentRules.AddRange(baseUiRules);

            // NewYear Validation
            currentRules.Add(new UIBusinessRuleDescriptor(GetType(), "NewYear", "CommonBusinessRules.IntergerMinValue", "CommonBusinessRules.IntegerMinValue", new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = "0" } }));
            currentRules.Add(new UIBusinessRuleDescriptor(GetType(), "NewYear", "CommonBusinessRules.IntergerMaxValue", "CommonBusinessRules.IntegerMaxValue", new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = "9999" } })); 
            return currentRules;
        }

        #endregion
    }

    /// <summary>
    /// Plain data holder used as the wrapped business object; ActivePayRunId is nullable and is not
    /// read by the facade above.
    /// </summary>
    public class ICloseAPayrollYear
    {
        public int OldYear { get; set; }

        public int NewYear { get; set; }

        public int? ActivePayRunId { get; set; }
    }
}
