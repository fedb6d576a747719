// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Entities.TimeBilling;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class ActivitySlipContainer : IActivitySlipContainer
    {
        public IActivitySlip ActivitySlip { get; set; }
    }
}
