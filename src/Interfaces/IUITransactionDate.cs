using System;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Represents a transaction with a TransactionDate in the presentation layer.
  /// </summary>
  public interface IUITransactionDate
  {
    /// <summary>
    /// Gets or sets the transaction date.
    /// </summary>
    DateTime TransactionDate { get; set; }
  }
}
