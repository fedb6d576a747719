/*
 * Checkable row for a wages payroll category summary, the wages counterpart of the taxes summary.
 * Id, Description and the WagePayrollCategoryType pass through from the presentation entity, and
 * Checked reads and writes WagesCheckState. Rows start with no linked payroll details line.
 */
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.Presentation.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public class UIWagesPayrollCategorySummary : UIObject<VALNEVIK.Huxley.Presentation.API.PresentationEntities.IWagesPayrollCategorySummary>, IUICheckable, IUIIdentifiable
    {
        public UIWagesPayrollCategorySummary(VALNEVIK.Huxley.Presentation.API.PresentationEntities.IWagesPayrollCategorySummary busObj) : base(busObj)
        {
            this.LinkedPayrollDetailsLine = null;
        }
        
        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public string Description
        {
            get { return BusinessObject.Description; }
        }

        public WagePayrollCategoryType Type
        {
            get { return BusinessObject.Type; }
        }

        /// <summary>
        /// Localised for the context's product profile.
        /// </summary>
        public string StpCategory
        {
            get { return BusinessObject.StpCategory.GetLocalisedText(Context.ProductProfile); }
        }

        /// <summary>
        /// Localises the same StpCategory value as the property above, but passes the extra
        /// "StpPhase2" argument to GetLocalisedText.
        /// </summary>
        public string Stp2Category
        {
            get { return BusinessObject.StpCategory.GetLocalisedText(Context.ProductProfile, "StpPhase2"); }
        }

        public bool WagesCheckState { get; set; }
        
        public UIEmployeePayrollDetailsLineBase LinkedPayrollDetailsLine { get; set; }

        /// <summary>
        /// Alias for WagesCheckState, so both names read and write the same flag.
        /// </summary>
        public bool Checked
        {
            get { return WagesCheckState; }
            set { WagesCheckState = value; }
        }
        
        public bool ReadOnly { get; set; }
    }
}
