// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICurrencyLookup : ILookupKey
    {
        string Name { get; }

        string Code { get; }

        decimal ManualExchangeRate { get; }

        decimal RetrievedExchangeRate { get; }

        DateTime RetrievedExchangeRateLastUpdated { get; }
    }
}
