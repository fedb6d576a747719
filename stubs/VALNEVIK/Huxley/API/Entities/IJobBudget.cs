// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IJobBudget : IBusinessObject
    {
        int JobId { get; set; }
        int AccountId { get; set; }
        IMutableAmount Budget { get; }
    }
}
