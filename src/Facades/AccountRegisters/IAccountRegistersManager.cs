/*
 * Declares a register manager that lists UI account registers, reacts to a register's value change
 * and sets an opening balance, plus a month enum.
 */
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.AccountRegisters
{
    public interface IAccountRegistersManager
    {
        IEnumerable<UIAccountRegister> UIRegisters { get; }
        void OnRegisterValueChange(UIAccountRegister sender, decimal newValue);
        void SetOpeningBalance(decimal amount);
    }

    public enum UIMonthsOfYear
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December,
        /// <summary>
        /// Period13 follows December, so it takes the value 13 because January starts at 1.
        /// </summary>
        Period13
    }
}
