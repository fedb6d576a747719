/*
 * A typed list of UITimeBillingTaskRegisters facades, one per task-year entity, created empty or
 * from a sequence given to the base.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    using System.Collections.Generic;
    using VALNEVIK.Huxley.API.Entities.TimeBilling;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UITimeBillingTaskRegistersList : UIEntityList<UITimeBillingTaskRegisters, ITimeBillingTaskRegisters>
    {
        public UITimeBillingTaskRegistersList()
        {
        }

        public UITimeBillingTaskRegistersList(IEnumerable<ITimeBillingTaskRegisters> uiTimeBillingTaskRegisters)
            : base(uiTimeBillingTaskRegisters)
        {
        }
    }
}
