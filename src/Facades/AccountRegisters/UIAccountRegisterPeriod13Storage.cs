/*
 * Holds period 13 of a year in memory rather than in a business object. Activity is fixed at
 * construction and only the adjustment can change, which marks the storage dirty.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.CommonViewModels.Interfaces.UICommon;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.AccountRegisters
{
    public class UIAccountRegisterPeriod13Storage : UIObject<IAccountRegister>, IUIAccountRegisterStorage
    {
        private readonly decimal _activity;
        private decimal _adjustment;

        public UIAccountRegisterPeriod13Storage(int accountId, int year, decimal activity, decimal adjustment)
        {
            AccountId = accountId;
            Year = year;
            Month = UIMonthsOfYear.Period13;
            _activity = activity;
            // This goes through the setter, so a nonzero starting adjustment marks the storage
            // dirty right away, while zero leaves it clean.
            Adjustment = adjustment;
        }
        public int AccountId { get; private set; }
        public int Year { get; private set; }
        public UIMonthsOfYear Month { get; private set; }
        [MultiCurrencyAmountMapping(typeof(IAccountRegister), nameof(IAccountRegister.Activity))]
        public decimal Activity { get { return _activity; } }
        [MultiCurrencyAmountMapping(typeof(IAccountRegister), nameof(IAccountRegister.Adjustment))]
        public decimal Adjustment
        {
            get { return _adjustment; }
            set
            {
                // An unchanged value leaves the dirty flag alone, and no UI property change is
                // raised here.
                if (_adjustment == value)
                {
                    return;
                }

                _adjustment = value;
                IsDirty = true;
            }
        }
    }
}
