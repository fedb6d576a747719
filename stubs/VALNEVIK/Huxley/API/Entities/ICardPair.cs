// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICardPair : IBusinessObject
    {
        int PrimaryCardId { get; set; }
        int SecondaryCardId { get; set; }
    }
}
