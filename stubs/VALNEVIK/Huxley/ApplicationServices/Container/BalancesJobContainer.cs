// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class BalancesJobContainer : IBalancesJobContainer
    {
        public IJobSummary JobSummary { get; set; }

        public IEnumerable<IJobBalance> JobBalances { get; set; }
    }
}
