/*
 * Flattens seven card registers for one month (five previous years, the current year and the next
 * year) into a single row of properties. Each per-year property forwards to its register: Year,
 * Value with get and set, and IsValueEditable. Month and MonthText are taken from the current-year
 * register alone. No register is checked for null, so all seven must be supplied.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.CardRegisters
{
    public class UICardRegisterFlat
    {
        protected UICardRegisterBase CurrentYearRegister;
        protected UICardRegisterBase PreviousYear1Register;
        protected UICardRegisterBase PreviousYear2Register;
        protected UICardRegisterBase PreviousYear3Register;
        protected UICardRegisterBase PreviousYear4Register;
        protected UICardRegisterBase PreviousYear5Register;
        protected UICardRegisterBase NextYearRegister;

        /// <summary>
        /// Parameters run oldest to newest, from five years back to next year, while the
        /// assignments below run in another order; a swapped argument silently moves a year into
        /// the wrong column.
        /// </summary>
        public UICardRegisterFlat(UICardRegisterBase previous5YearRegister, UICardRegisterBase previous4YearRegister,
            UICardRegisterBase previous3YearRegister, UICardRegisterBase previous2YearRegister,
            UICardRegisterBase previous1YearRegister, UICardRegisterBase currentYearRegister,
            UICardRegisterBase nextYearRegister)
        {
            PreviousYear1Register = previous1YearRegister;
            PreviousYear2Register = previous2YearRegister;
            PreviousYear3Register = previous3YearRegister;
            PreviousYear4Register = previous4YearRegister;
            PreviousYear5Register = previous5YearRegister;
            CurrentYearRegister = currentYearRegister;
            NextYearRegister = nextYearRegister;
        }

        public UIMonthsOfYear Month
        {
            get { return CurrentYearRegister.Month; }
        }

        /// <summary>
        /// Each year number is read from its own register rather than computed from CurrentYear, so
        /// it reflects whatever register was passed in.
        /// </summary>
        public int CurrentYear { get { return CurrentYearRegister.Year; } }
        public int PreviousYear1 { get { return PreviousYear1Register.Year; } }
        public int PreviousYear2 { get { return PreviousYear2Register.Year; } }
        public int PreviousYear3 { get { return PreviousYear3Register.Year; } }
        public int PreviousYear4 { get { return PreviousYear4Register.Year; } }
        public int PreviousYear5 { get { return PreviousYear5Register.Year; } }
        public int NextYear { get { return NextYearRegister.Year; } }

        public string MonthText { get { return CurrentYearRegister.MonthText; } }

        /// <summary>
        /// Setting goes through UICardRegisterBase.Value, which stores only the adjustment; e.g.
        /// ValuePreviousYear1 = 500 with opening balance 400 and activity 60 sets that register's
        /// adjustment to 40.
        /// </summary>
        public decimal ValueCurrentYear { get { return CurrentYearRegister.Value; } set { CurrentYearRegister.Value = value; } }
        public decimal ValuePreviousYear1 { get { return PreviousYear1Register.Value; } set { PreviousYear1Register.Value = value; } }
        public decimal ValuePreviousYear2 { get { return PreviousYear2Register.Value; } set { PreviousYear2Register.Value = value; } }
        public decimal ValuePreviousYear3 { get { return PreviousYear3Register.Value; } set { PreviousYear3Register.Value = value; } }
        public decimal ValuePreviousYear4 { get { return PreviousYear4Register.Value; } set { PreviousYear4Register.Value = value; } }
        public decimal ValuePreviousYear5 { get { return PreviousYear5Register.Value; } set { PreviousYear5Register.Value = value; } }
        public decimal ValueNextYear { get { return NextYearRegister.Value; } set { NextYearRegister.Value = value; } }

        /// <summary>
        /// Editability is decided per register against the context's ConvertDate month-end, so
        /// within one row some years can be editable and others not.
        /// </summary>
        public bool IsValueEditableCurrentYear { get { return CurrentYearRegister.IsValueEditable; } }
        public bool IsValueEditablePreviousYear1 { get { return PreviousYear1Register.IsValueEditable; } }
        public bool IsValueEditablePreviousYear2 { get { return PreviousYear2Register.IsValueEditable; } }
        public bool IsValueEditablePreviousYear3 { get { return PreviousYear3Register.IsValueEditable; } }
        public bool IsValueEditablePreviousYear4 { get { return PreviousYear4Register.IsValueEditable; } }
        public bool IsValueEditablePreviousYear5 { get { return PreviousYear5Register.IsValueEditable; } }
        public bool IsValueEditableNextYear { get { return NextYearRegister.IsValueEditable; } }
    }
}
