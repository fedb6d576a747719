// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A saved transaction template made out to a card.
    /// </summary>
    public interface IBaseTransferEventTemplate : IAggregateRoot
    {
        int? CardId { get; set; }
    }
}
