// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IJobBalance : IBusinessObject
    {
        int JobId { get; set; }

        int AccountId { get; set; }

        decimal OpeningBalance { get; set; }
    }
}
