/*
 * A typed list of UITimeBillingTaskRegister facades over monthly register value objects, created
 * empty or from a sequence given to the base.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    using System.Collections.Generic;
    using VALNEVIK.Huxley.API.Entities.TimeBilling;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using UI.API.Base;

    public class UITimeBillingTaskRegisterList : UIObjectList<UITimeBillingTaskRegister, VALNEVIK.Huxley.API.ValueObjects.ITimeBillingTaskRegister>
    {
        public UITimeBillingTaskRegisterList()
        {
        }

        public UITimeBillingTaskRegisterList(IEnumerable<VALNEVIK.Huxley.API.ValueObjects.ITimeBillingTaskRegister> uiTimeBillingTaskRegister)
            : base(uiTimeBillingTaskRegister)
        {
        }
    }
}
