/*
 * Read-only, checkable view of a taxes payroll category summary for list display. Id and
 * Description pass through, and StpCategory is localised for the context's product profile.
 * Checked is an alias for TaxesCheckState, so either name reads and writes the same field. A row
 * can also carry the employee payroll details line it is linked to.
 */
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Presentation.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public class UITaxesPayrollCategorySummary : UIObject<ITaxesPayrollCategorySummary>, IUICheckable, IUIIdentifiable
    {
        private bool _taxesCheckState;

        private UIEmployeePayrollDetailsLineBase _linkedLine;

        public UITaxesPayrollCategorySummary(ITaxesPayrollCategorySummary busObj) : base(busObj)
        {
        }
        
        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public string Description
        {
            get { return BusinessObject.Description; }
        }

        /// <summary>
        /// Returns the same localised STP category text as StpCategory.
        /// </summary>
        public string Type
        {
            get { return StpCategory; }
        }

        public string StpCategory
        {
            get { return BusinessObject.StpCategory.GetLocalisedText(Context.ProductProfile); }
        }

        public bool TaxesCheckState
        {
            get { return _taxesCheckState; }
            set { _taxesCheckState = value; }
        }
        
        public UIEmployeePayrollDetailsLineBase LinkedPayrollDetailsLine
        {
            get { return _linkedLine; }
            set { _linkedLine = value; }
        }

        public bool Checked
        {
            get { return TaxesCheckState; }
            set { TaxesCheckState = value; }
        }
        
        /// <summary>
        /// Flag set and read by callers; nothing in this class uses it.
        /// </summary>
        public bool ReadOnly { get; set; }
    }
}
