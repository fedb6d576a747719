// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICardAddressLookup : ILookupKey
    {
        /// <summary>
        /// The card's addresses in order.
        /// </summary>
        ICardAddressSummary[] Addresses { get; }
    }
}
