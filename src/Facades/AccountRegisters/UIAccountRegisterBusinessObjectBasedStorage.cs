/*
 * Adapts an account register business object to the register storage interface. Account, year and
 * month are read straight from the business object. Activity and adjustment are read and written
 * through UI wrappers around the register's mutable amounts. Changing the adjustment marks the
 * storage dirty and raises a UI property change.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.CommonViewModels.Interfaces.UICommon;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Facades.AccountRegisters
{
    public class UIAccountRegisterBusinessObjectBasedStorage : UIObject<IAccountRegister>, IUIAccountRegisterStorage
    {
        public UIAccountRegisterBusinessObjectBasedStorage(IAccountRegister register) : base(register) { }
        public int AccountId { get { return BusinessObject.AccountId; } }
        public int Year { get { return BusinessObject.Year; } }
        public UIMonthsOfYear Month { get { return (UIMonthsOfYear)BusinessObject.Month; } }

        /// <summary>
        /// The wrapper is built from the business object's register on every read, so the value
        /// always comes from the underlying amount.
        /// </summary>
        public IUIMutableAmount ActivityMutable
        {
            get { return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Register.Activity); }
        }
        [MultiCurrencyAmountMapping(typeof(IAccountRegister), nameof(IAccountRegister.Activity))]
        public decimal Activity { get { return ActivityMutable.Value; } }

        public IUIMutableAmount AdjustmentMutable
        {
            get { return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Register.Adjustment); }
        }
        [BusinessEntityPropertyMappingAttribute(typeof(IAccountRegister), nameof(IAccountRegister.Adjustment))]
        [MultiCurrencyAmountMapping(typeof(IAccountRegister), nameof(IAccountRegister.Adjustment))]
        public decimal Adjustment
        {
            get { return AdjustmentMutable.Value; }
            set
            {
                // Assigning the current value returns early, so neither the dirty flag nor the
                // change notification fires.
                if (AdjustmentMutable.Value == value)
                {
                    return;
                }

                AdjustmentMutable.Value = value;
                // The dirty flag is set before the notification, so handlers already see the
                // storage marked as changed.
                IsDirty = true;
                InvokeUIPropertyChanged(nameof(Adjustment));
            }
        }
    }
}
