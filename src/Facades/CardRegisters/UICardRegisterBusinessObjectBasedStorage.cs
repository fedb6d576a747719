/*
 * Register storage backed by an ICardRegister business object. Card, year and month come from it,
 * with Month cast to UIMonthsOfYear, while Activity and Adjustment read the register's nested
 * values.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.CardRegisters
{
    public class UICardRegisterBusinessObjectBasedStorage :
        UIObject<ICardRegister>, IUICardRegisterStorage
    {
        public UICardRegisterBusinessObjectBasedStorage(ICardRegister register) : base(register) { }

        public int CardId
        {
            get { return BusinessObject.CardId; }
        }

        public int Year
        {
            get { return BusinessObject.Year; }
        }

        public UIMonthsOfYear Month
        {
            get { return (UIMonthsOfYear)BusinessObject.Month; }
        }

        public decimal Activity
        {
            get { return BusinessObject.Register.Activity.Value; }
        }

        /// <summary>
        /// Adjustment is the only writable value; Activity is read-only here.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(ICardRegister), "Adjustment")]
        public decimal Adjustment
        {
            get { return BusinessObject.Register.Adjustment.Value; }
            set
            {
                // An unchanged value returns early, so IsDirty is set and the property-changed
                // notification raised only on a real change.
                if (BusinessObject.Register.Adjustment.Value == value) return;
                BusinessObject.Register.Adjustment.Value = value;
                IsDirty = true;
                InvokeUIPropertyChanged("Adjustment");
            }
        }
    }
}
