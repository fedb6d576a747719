/*
 * Wraps one month's register storage for display and editing. Year, month, activity and adjustment
 * are read from the storage, the opening balance is held here, and Value is their sum. Writing
 * Value does not store it; the number goes to the owning manager, which turns it into an
 * adjustment. Month text comes from the current UI culture, with a resource string used for period
 * 13.
 */
using System.Collections.Generic;
using System.Threading;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.AccountRegisters
{
    public class UIAccountRegister : EqualityComparer<UIAccountRegister>
    {
        private string _monthText;
        private readonly IAccountRegistersManager _manager;
        private readonly bool _isEditable;
        protected IUIContext Context;

        public UIAccountRegister(IUIContext context, IAccountRegistersManager manager, IUIAccountRegisterStorage storage, bool isEditable)
        {
            Context = context;
            _manager = manager;
            Storage = storage;
            _isEditable = isEditable;
        }

        public IUIAccountRegisterStorage Storage { get; private set; }
        public int AccountId { get { return Storage.AccountId; } }
        public int Year { get { return Storage.Year; } }
        public UIMonthsOfYear Month { get { return Storage.Month; } }
        public decimal OpeningBalance { get; set; }
        public decimal Activity { get { return Storage.Activity; } }
        public decimal Adjustment { get { return Storage.Adjustment; } set { Storage.Adjustment = value; } }
        /// <summary>
        /// The getter recomputes on each read, so opening 100, activity 30 and adjustment 0 give
        /// 130. The setter only notifies the manager. With the balance sheet manager, setting 150
        /// makes the adjustment 150 - 130 = 20, and the getter then returns 150.
        /// </summary>
        public decimal Value { get { return OpeningBalance + Activity + Adjustment; } set { NotifyOnRegisterValueChange(value); } }

        private void NotifyOnRegisterValueChange(decimal newValue)
        {
            _manager.OnRegisterValueChange(this, newValue);
        }

        public bool IsPeriod13 { get { return Month == UIMonthsOfYear.Period13; } }
        public bool IsDirty { get { return Storage.IsDirty; } }

        public string MonthText
        {
            get
            {
                // The text is built on first read and cached, so a later change of UI culture does
                // not update it.
                if (_monthText == null)
                {
                    if (IsPeriod13)
                    {
                        _monthText = Resources.Languages.Period_Thirteen;
                    }
                    else
                    {
                        var currentCulture = Thread.CurrentThread.CurrentUICulture;
                        var monthNames = currentCulture.DateTimeFormat.MonthNames;
                        // The month's numeric value minus one indexes the culture's zero-based
                        // MonthNames array, so a value of 3 selects the third name.
                        _monthText = monthNames[(int)Month - 1];
                    }
                }
                return _monthText;
            }
        }

        public bool IsValueEditable { get { return _isEditable; } }

        public bool DateEquals(UIAccountRegister other)
        {
            return DateEquals(other.Year, other.Month);
        }

        public bool DateEquals(int year, UIMonthsOfYear month)
        {
            return year == Year && month == Month;
        }

        /// <summary>
        /// Equality is whatever EqualityComparer&lt;UIAccountRegister&gt;.Default gives, not the
        /// year-and-month key used for hashing.
        /// </summary>
        public override bool Equals(UIAccountRegister x, UIAccountRegister y)
        {
            return Default.Equals(x, y);
        }

        public override int GetHashCode(UIAccountRegister obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentException("Does not accept null arguments;");
            }
            // Year 2013 with a month value of 7 hashes to 201307.
            return (obj.Year * 100) + (int)obj.Month;
        }

    }
}
