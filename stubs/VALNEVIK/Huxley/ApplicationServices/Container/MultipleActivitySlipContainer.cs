// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Entities.TimeBilling;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class MultipleActivitySlipContainer : IMultipleActivitySlipContainer
    {
        public IEnumerable<IActivitySlip> ActivitySlips { get; set; }
    }
}
