/*
 * One month of a card's register for one year, reading card, year, month, activity and adjustment
 * from an IUICardRegisterStorage. Value is opening balance plus activity plus adjustment, and
 * setting Value stores only the adjustment needed to reach it. The opening balance lives in this
 * object, not in storage, so it must be set before Value is meaningful. SetSuccessor links
 * registers one after another, and IsLast is true while no successor is set.
 */
using System.Globalization;
using System.Threading;
using VALNEVIK.Huxley.Utilities;
using System;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.CardRegisters
{
    public class UICardRegisterBase
    {
        protected UICardRegisterBase Successor;
        protected IUIContext Context;

        private string _monthText;
        private decimal _openingBalance;

        public UICardRegisterBase(IUIContext context, IUICardRegisterStorage storage)
        {
            Context = context;
            Storage = storage;
        }

        public IUICardRegisterStorage Storage { get; private set; }

        public void SetSuccessor(UICardRegisterBase successor)
        {
            Successor = successor;
        }

        public int CardId
        {
            get { return Storage.CardId; }
        }

        public int Year
        {
            get { return Storage.Year; }
        }

        public UIMonthsOfYear Month
        {
            get { return Storage.Month; }
        }

        public string MonthText
        {
            get
            {
                // The month name is cached on first read from the current thread's UI culture, so
                // a later culture change is not picked up; month 1 maps to index 0 of MonthNames.
                if (_monthText == null)
                {
                    CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
                    _monthText = ci.DateTimeFormat.MonthNames[(int)Month - 1];
                }
                return _monthText;
            }
        }

        public decimal Activity
        {
            get { return Storage.Activity; }
        }

        public decimal Adjustment
        {
            get { return Storage.Adjustment; }
            set { Storage.Adjustment = value; }
        }

        public decimal OpeningBalance
        {
            get { return _openingBalance; }
            set { _openingBalance = value; }
        }

        public decimal Value
        {
            get { return OpeningBalance + Activity + Adjustment; }
            // Example: opening balance 100, activity 30, Value set to 150 stores an adjustment of
            // 20, and Value then reads 150 again.
            set { Adjustment = value - (OpeningBalance + Activity); }
        }

        /// <summary>
        /// Editable only when this register's month-end date falls strictly before the month-end of
        /// the context's ConvertDate.
        /// </summary>
        public bool IsValueEditable { get { return CompareToCurrentFY(this.RegisterDate) < 0; } }

        public bool IsDirty { get { return Storage.IsDirty; } }

        protected int CompareToCurrentFY(DateTime dateToCompare)
        {
            var convertDate = Context.AccountingProperties.ConvertDate;
            // The comparison bound is the last day of ConvertDate's month, so any date within that
            // month compares as earlier or equal.
            var currentFyEndDate = DateUtility.GetMonthEndDay(convertDate.Year, convertDate.Month);
            return dateToCompare.CompareTo(currentFyEndDate);
        }

        protected DateTime RegisterDate
        {
            get
            {
                int tmpMonth = (int)Month;
                var result = DateUtility.GetMonthEndDay(Year, tmpMonth);
                return result;
            }
        }

        protected bool IsLast
        {
            get { return Successor == null; }
        }
    }
}
