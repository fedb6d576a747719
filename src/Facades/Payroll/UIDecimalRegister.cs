/*
 * Presents a payroll register's amounts to the UI as plain decimals by wrapping the business
 * object's Activity, Adjustment and Value amounts. Activity and Adjustment are read and written
 * through their mutable wrappers, and IsDirty is set only when a written value differs from the
 * current one. The total is read from Value and written by solving for the Adjustment.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIDecimalRegister : UIObject<IDecimalRegister>
    {
        public UIDecimalRegister(IDecimalRegister decimalRegister) : base(decimalRegister)
        {
        }

        /// <summary>
        /// Built from BusinessObject.Activity by BuildUIObject; the decimal Activity property below
        /// reads and writes through this wrapper.
        /// </summary>
        public IUIMutableAmount ActivityMutable
        {
            get { return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Activity); }
        }

        [MultiCurrencyAmountMapping("ActivityMutable")]
        public decimal Activity
        {
            get { return ActivityMutable.Value; }
            set
            {
                // Returning on an equal value keeps IsDirty from being set by a write that changes
                // nothing.
                if (ActivityMutable.Value == value)
                {
                    return;
                }

                ActivityMutable.Value = value;
                IsDirty = true;
            }
        }

        public IUIMutableAmount AdjustmentMutable
        {
            get { return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Adjustment); }
        }

        [MultiCurrencyAmountMapping("AdjustmentMutable")]
        private decimal Adjustment
        {
            get { return AdjustmentMutable.Value; }
            set
            {
                if (AdjustmentMutable.Value == value)
                {
                    return;
                }

                AdjustmentMutable.Value = value;
                IsDirty = true;
            }
        }

        private IUIAmount Value
        {
            get { return this.BuildUIObject<IAmount, UIAmount>(BusinessObject.Value); }
        }

        [MultiCurrencyAmountMapping("Value")]
        public decimal TotalAmount
        {
            get { return Value.Value; }
            set
            {
                // The total is not written directly; the adjustment is solved for instead. With
                // Activity 100 and a requested total of 120, adj is 20 and is stored through the
                // Adjustment setter.
                decimal adj = value - Activity;
                if (Adjustment == adj)
                {
                    return;
                }

                Adjustment = adj;
                IsDirty = true;
            }
        }
    }
}
