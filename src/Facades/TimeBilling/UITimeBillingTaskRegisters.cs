/*
 * Wraps a task's yearly registers. Registers puts the monthly value objects in fiscal-year order,
 * using the accounting properties' last fiscal month from Context. RegisterList wraps that ordered
 * sequence in a facade list built on first read and shares this object's Context with it.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    using System.Collections.Generic;
    using System.Linq;
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    using VALNEVIK.Huxley.API.Entities.TimeBilling;

    public class UITimeBillingTaskRegisters : UIEntity<ITimeBillingTaskRegisters>
    {
        private UITimeBillingTaskRegisterList _registerList;
        public UITimeBillingTaskRegisters(ITimeBillingTaskRegisters timeBillingTaskRegisters)
            : base(timeBillingTaskRegisters)
        {
        }

        public int TimeBillingTaskId
        {
            get { return BusinessObject.TimeBillingTaskId; }
            set { BusinessObject.TimeBillingTaskId = value; }
        }

        public int Year
        {
            get { return BusinessObject.Year; }
        }

        public IEnumerable<VALNEVIK.Huxley.API.ValueObjects.ITimeBillingTaskRegister> Registers
        {
            get
            {
                // Months after LastFiscalMonth come first, then the rest, each part in source
                // order. With 6, months 1 to 12 come out as 7 to 12, then 1 to 6. With 12, no
                // month exceeds the offset, so the order is unchanged.
                int offset = Context.AccountingProperties.LastFiscalMonth;
                // The value object does not contain an ID, so we can't just use a monthid
                return BusinessObject.Registers.Where(x => x.Month - offset > 0).Concat(BusinessObject.Registers.Where(x => x.Month - offset <= 0));
            }
        }

        public UITimeBillingTaskRegisterList RegisterList
        {
            get
            {
                // Built once from the reordered Registers and given this object's Context.
                // Assigning null makes the next read rebuild it.
                if (_registerList == null)
                {
                    _registerList = new UITimeBillingTaskRegisterList(Registers);
                    _registerList.SetContext(Context);
                }
                return _registerList;
            }
            set { _registerList = value; }
        }
    }
}
