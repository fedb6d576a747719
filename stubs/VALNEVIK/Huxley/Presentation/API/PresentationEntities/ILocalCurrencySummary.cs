// Business-layer stand-in.

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ILocalCurrencySummary
    {
        int Id { get; }
        string Name { get; }
        string Code { get; }
        double ExchangeRate { get; }
    }
}
