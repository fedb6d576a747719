// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class JobBalancesContainer : IJobBalancesContainer
    {
        public IJob Job { get; set; }

        public IEnumerable<IJobBalance> JobBalances { get; set; }

        public IEnumerable<IJobBudget> JobBudgets { get; set; }
    }
}
