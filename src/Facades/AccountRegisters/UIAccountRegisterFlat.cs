/*
 * Pairs the same month of the previous and current financial years as one row. Month, month text
 * and the period 13 flag come from the current-year register, while each year's value and
 * editability are forwarded to that year's own register.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.CommonViewModels.Interfaces.UICommon;
using VALNEVIK.Huxley.UI.Framework.Attributes;

namespace VALNEVIK.Huxley.UI.Model.Facades.AccountRegisters
{
    public class UIAccountRegisterFlat
    {
        protected UIAccountRegister CurrentYearRegister;
        protected UIAccountRegister PreviousYearRegister;

        /// <summary>
        /// The previous-year register comes first; swapping the arguments would swap the two
        /// columns.
        /// </summary>
        public UIAccountRegisterFlat(UIAccountRegister previousYearRegister, UIAccountRegister currentYearRegister)
        {
            PreviousYearRegister = previousYearRegister;
            CurrentYearRegister = currentYearRegister;
        }

        public UIMonthsOfYear Month { get { return CurrentYearRegister.Month; } }
        public bool IsPeriod13 { get { return CurrentYearRegister.IsPeriod13; } }
        public int CurrentYear { get { return CurrentYearRegister.Year; } }
        public int PreviousYear { get { return PreviousYearRegister.Year; } }
        public string MonthText { get { return CurrentYearRegister.MonthText; } }

        /// <summary>
        /// Setting either value goes through the register's Value setter, which hands the number to
        /// that register's manager instead of storing it.
        /// </summary>
        [MultiCurrencyAmountMapping(typeof(IAccountRegister), nameof (IAccountRegister.Activity))]
        public decimal ValueCurrentYear { get { return CurrentYearRegister.Value; } set { CurrentYearRegister.Value = value; } }

        [MultiCurrencyAmountMapping(typeof(IAccountRegister), nameof (IAccountRegister.Activity))]
        public decimal ValuePreviousYear { get { return PreviousYearRegister.Value; } set { PreviousYearRegister.Value = value; } }

        public bool IsValueEditableCurrentYear { get { return CurrentYearRegister.IsValueEditable; } }
        public bool IsValueEditablePreviousYear { get { return PreviousYearRegister.IsValueEditable; } }
    }
}
