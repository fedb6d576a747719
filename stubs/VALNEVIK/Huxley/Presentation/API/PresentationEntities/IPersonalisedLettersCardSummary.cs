// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPersonalisedLettersCardSummary
    {
        int Id { get; }
        string CardName { get; }
        decimal Balance { get; }
        CardType Type { get; }
    }
}
