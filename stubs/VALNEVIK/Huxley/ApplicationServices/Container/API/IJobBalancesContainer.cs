// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IJobBalancesContainer : IObjectContainer
    {
        IJob Job { get; }

        IEnumerable<IJobBalance> JobBalances { get; }

        IEnumerable<IJobBudget> JobBudgets { get; }
    }
}
