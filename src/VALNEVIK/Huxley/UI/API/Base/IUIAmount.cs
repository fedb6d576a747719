using System;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A money amount as shown on screen, in local or foreign currency.
    /// </summary>
    public interface IUIAmount : IComparable, IFormattable
    {
        ICurrencyFormat LocalCurrencyFormat { get; }

        IUICurrency ForeignCurrency { get; }

        decimal? CurrencyExchangeRate { get; }

        decimal Value { get; }

        decimal ValueInLocalCurrency { get; }

        decimal? ValueInForeignCurrency { get; }

        bool IsValueForeign { get; }
    }
}
