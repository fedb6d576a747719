/*
 * Presents one entitlement's balance figures as a checkable list row, reading from a presentation
 * entity and holding edits to the balance adjustment and year-to-date locally instead of writing
 * them back. Each edit is flagged as a change only when it differs from the entity's own value.
 * While either flag is set, Total is recomputed from carry over, year-to-date and adjustment;
 * otherwise the entity's own total is shown.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public class UIEntitlementPayrollCategorySummary : UIObject<Presentation.API.PresentationEntities.IEntitlementsPayrollCategorySummary>, IUICheckable, IUIIdentifiable
    {
        #region Fields

        /// <summary>
        /// Locally edited adjustment, returned only while _hasChangedBalanceAdjustment is true.
        /// </summary>
        private decimal _balanceAdjustment;
        private bool _hasChangedBalanceAdjustment;
        /// <summary>
        /// Set by the YearToDate setter when the new value differs from the entity's year-to-date.
        /// </summary>
        private bool _hasSystemChangedYearToDate;
        private decimal _yearToDate;

        #endregion

        #region Constructor

        public UIEntitlementPayrollCategorySummary(Presentation.API.PresentationEntities.IEntitlementsPayrollCategorySummary busObj)
            : base(busObj)
        { }

        #endregion

        #region Interface Implementations

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public string Description
        {
            get { return BusinessObject.Description; }
        }

        /// <summary>
        /// Indicates if the Opening Balance has been changed
        /// </summary>
        public bool HasChangedBalanceAdjustment
        {
            get { return _hasChangedBalanceAdjustment; }
        }

        public decimal BalanceAdjustment
        {
            get
            {
                // Entitlements whose carry-over flag is false or null always show a zero
                // adjustment, whatever was edited.
                if (EndYearCarryOverEntitlement != true)
                    return decimal.Zero;

                return _hasChangedBalanceAdjustment ? _balanceAdjustment : BusinessObject.BalanceAdjustment;
            }
            set
            {
                // Setting the value back to the entity's figure clears the flag, so the entity's
                // adjustment is shown again.
                _hasChangedBalanceAdjustment = value != BusinessObject.BalanceAdjustment;
                _balanceAdjustment = value;
            }
        }

        public bool? EndYearCarryOverEntitlement
        {
            get { return BusinessObject.EndYearCarryOverEntitlement; }
        }

        public Presentation.API.PresentationEntities.EntitlementPayrollCategoryType Type
        {
            get { return BusinessObject.Type; }
        }

        public string DisplayType
        {
            get
            {
                string typeString = MapEnumToString(BusinessObject.Type);

                return typeString;
            }
        }

        public decimal InitialOpeningBalance
        {
            get { return BusinessObject.BalanceAdjustment; }
        }

        public decimal CarryOver
        {
            get { return BusinessObject.CarryOver; }
        }

        public decimal AdjustedCarryOver
        {
            // Carry over net of the stored adjustment: a carry over of 40 with a stored adjustment
            // of 8 gives 32.
            get { return BusinessObject.CarryOver - BusinessObject.BalanceAdjustment; }
        }

        public decimal YearToDate
        {
            get { return _hasSystemChangedYearToDate ? _yearToDate : BusinessObject.YearToDate; }
            set
            {
                // Same pattern as BalanceAdjustment: restoring the entity's value clears the flag.
                _hasSystemChangedYearToDate = value != BusinessObject.YearToDate;
                _yearToDate = value;
            }
        }

        public decimal Total
        {
            get
            {
                // With carry over 40, stored adjustment 8, edited adjustment 10 and year-to-date
                // 12 this gives 32 + 12 + 10 = 54; BalanceAdjustment contributes zero when the
                // entitlement does not carry over.
                if (_hasChangedBalanceAdjustment || _hasSystemChangedYearToDate)
                    return AdjustedCarryOver + YearToDate + BalanceAdjustment;

                return BusinessObject.Total;
            }
        }

        #endregion

        #region IUICheckable Implementations

        public bool CheckState { get; set; }

        #endregion        

        public UIEmployeePayrollDetailsLineBase LinkedPayrollDetailsLine { get; set; }

        /// <summary>
        /// Returns localised text for Accrual, Liability and Allowance, and null for any other
        /// value.
        /// </summary>
        private string MapEnumToString(Presentation.API.PresentationEntities.EntitlementPayrollCategoryType type)
        {
            string s = null;
            switch (type)
            {
                case Presentation.API.PresentationEntities.EntitlementPayrollCategoryType.Accrual:
                    s = Presentation.API.PresentationEntities.EntitlementPayrollCategoryType.Accrual.GetLocalisedText(Context.ProductProfile);
                    break;

                case Presentation.API.PresentationEntities.EntitlementPayrollCategoryType.Liability:
                    s = Presentation.API.PresentationEntities.EntitlementPayrollCategoryType.Liability.GetLocalisedText(Context.ProductProfile);
                    break;

                case Presentation.API.PresentationEntities.EntitlementPayrollCategoryType.Allowance:
                    s = Presentation.API.PresentationEntities.EntitlementPayrollCategoryType.Allowance.GetLocalisedText(Context.ProductProfile);
                    break;
            }
            return s;
        }

        /// <summary>
        /// Checked and CheckState read and write the same value.
        /// </summary>
        public bool Checked { get { return CheckState; } set { CheckState = value; } }

        public bool ReadOnly { get; set; }
    }
}
