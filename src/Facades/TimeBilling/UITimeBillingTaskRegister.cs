/*
 * Wraps one month of a time billing task register: units, sales and cost of sales for that month.
 * Each value reads and writes straight through to the underlying value object.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    using VALNEVIK.Huxley.API.Entities.TimeBilling;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UITimeBillingTaskRegister : UIObject<VALNEVIK.Huxley.API.ValueObjects.ITimeBillingTaskRegister>
    {
        public UITimeBillingTaskRegister(VALNEVIK.Huxley.API.ValueObjects.ITimeBillingTaskRegister timeBillingTaskRegister)
            : base(timeBillingTaskRegister)
        {
        }
        public decimal Units
        {
            get { return BusinessObject.Units; }
            set { BusinessObject.Units = value; }
        }
        public decimal Sales
        {
            get { return BusinessObject.Sales; }
            set { BusinessObject.Sales = value; }
        }
        public decimal CostOfSales
        {
            get { return BusinessObject.CostOfSales; }
            set { BusinessObject.CostOfSales = value; }
        }
        /// <summary>
        /// The month number as stored. UITimeBillingTaskRegisters orders the months by comparing
        /// this value with the last fiscal month.
        /// </summary>
        public int Month
        {
            get { return BusinessObject.Month; }
            set { BusinessObject.Month = value; }
        }
    }
}
