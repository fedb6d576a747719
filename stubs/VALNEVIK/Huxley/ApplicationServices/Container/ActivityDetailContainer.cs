// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Entities.TimeBilling;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class ActivityDetailContainer : IActivityDetailContainer
    {
        public IActivity Activity { get; set; }

        public IEnumerable<ITimeBillingTaskRegisters> TimeBillingTaskRegistersList { get; set; }

        public ITimeBillingTaskRegisters CurrentYearTimeBillingTaskRegisters { get; set; }
    }
}
