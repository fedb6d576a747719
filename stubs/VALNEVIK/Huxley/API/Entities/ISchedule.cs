// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A recurring schedule and the ids of the actions it runs.
    /// </summary>
    public interface ISchedule : IBusinessObject
    {
        IList<int> Actions { get; }
    }
}
