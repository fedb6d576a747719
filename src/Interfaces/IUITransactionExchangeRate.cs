using VALNEVIK.Huxley.UI.Model.Facades.Currency;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Represents the parts of a transaction needing to manage exchange rate calculations.
  /// </summary>
  public interface IUITransactionExchangeRate
  {
    /// <summary>
    /// Gets the current exchange rate specified by the currency, rather than any value entered in a text editor control.
    /// </summary>
    decimal CurrencyExchangeRate { get; }

    /// <summary>
    /// Gets or sets the exchange rate entered in editor.
    /// </summary>
    decimal TransactionExchangeRate { get; set; }

    /// <summary>
    /// Gets the currency set against the transaction.
    /// </summary>
    UICurrencyLookup CurrencyLookup { get; }

    /// <summary>
    /// Gets a value to determine if the currency exchange rate has been updated.
    /// </summary>
    bool UpdateExchangeRate { get; }
  }
}
