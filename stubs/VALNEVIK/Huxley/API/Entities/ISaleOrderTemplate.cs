// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
namespace VALNEVIK.Huxley.API.Entities
{
    public interface ISaleOrderTemplate : IAggregateRoot
    {
        int? CardId { get; set; }

        string Address { get; set; }
    }
}
