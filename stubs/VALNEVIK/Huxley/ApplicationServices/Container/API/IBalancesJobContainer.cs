// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IBalancesJobContainer : IObjectContainer
    {
        IJobSummary JobSummary { get; }

        IEnumerable<IJobBalance> JobBalances { get; }
    }
}
