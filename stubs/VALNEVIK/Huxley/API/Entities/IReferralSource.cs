// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
namespace VALNEVIK.Huxley.API.Entities
{
    public interface IReferralSource : IAggregateRoot
    {
        string Description { get; set; }
    }
}
