// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Presentation.PresentationEntities
{
    public interface ICurrencySummary
    {
        int Id { get; }
        string Name { get; }
        string Code { get; }
        decimal ExchangeRate { get; }
        bool IsVisible { get; }
    }
}
