namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Represents a foreign currency transaction in the presentation layer.
  /// </summary>
  public interface IUIForeignCurrencyTransaction
  {
    /// <summary>
    /// Gets or sets the code for the transaction's foreign currency.
    /// </summary>
    string ForeignCurrencyCode { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier for the transaction's foreign currency.
    /// </summary>
    int? ForeignCurrencyId { get; set; }

    /// <summary>
    /// Gets or sets the currency exchange rate used to calculate the local amount.
    /// </summary>
    decimal? CurrencyExchangeRate { get; set; }
  }
}
