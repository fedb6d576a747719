// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// An amount in local currency, with the foreign currency and exchange rate it came from, if
    /// any.
    /// </summary>
    public interface IAmount : IComparable<IAmount>
    {
        decimal Value { get; }

        decimal ValueInLocalCurrency { get; }

        decimal? CurrencyExchangeRate { get; }

        int? ForeignCurrencyId { get; }
    }
}
