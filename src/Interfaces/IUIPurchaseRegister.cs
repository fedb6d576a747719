using System;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// UI Interface for purchase register.
  /// </summary>
  public interface IUIPurchaseRegister
  {
    /// <summary>
    /// Gets the register ID for the purchases transaction.
    /// </summary>
    int Id { get; }

    /// <summary>
    /// Gets the date of the purchases transaction.
    /// </summary>
    DateTime DateOccurred { get; }

    /// <summary>
    /// Gets the number of the purchases transaction.
    /// </summary>
    string EventId { get; }

    /// <summary>
    /// Gets the purchase order number for the purchases transaction.
    /// </summary>
    string CustomerPurchaseOrderIdentifier { get; }

    /// <summary>
    /// Gets the supplier displayed id and summary name for the transaction.
    /// </summary>
    string SupplierName { get; }

    /// <summary>
    /// Gets the total amount of the purchases transaction.
    /// </summary>
    IUIAmount Amount { get; }

    /// <summary>
    /// Gets the total amount in foreign currency of the transaction.
    /// </summary>
    decimal? AmountForeign { get; }

    /// <summary>
    /// Gets the remaining amount outstanding for the transaction.
    /// </summary>
    decimal BalanceDue { get; }

    /// <summary>
    /// Gets the remaining amount outstanding for the transaction in currency.
    /// </summary>
    decimal? BalanceDueForeign { get; }

    /// <summary>
    /// Gets the debit amount against the total.
    /// </summary>
    decimal DebitAmount { get; }

    /// <summary>
    /// Gets the date the transaction was closed.
    /// </summary>
    DateTime? DateClosed { get; }

    /// <summary>
    /// Gets the promise date quoted to the customer for weighted completeness.
    /// </summary>
    DateTime? PromisedDate { get; }

    /// <summary>
    /// Gets the text representing the status of the transaction.
    /// </summary>
    string Status { get; }

    /// <summary>
    /// Gets the Id of the transaction's foreign currency.
    /// </summary>
    int? ForeignCurrencyId { get; }

    /// <summary>
    /// Gets the code for the transaction's foreign currency.
    /// </summary>
    string ForeignCurrencyCode { get; }

    /// <summary>
    /// Gets the ID of the purchases card associated with the transaction.
    /// </summary>
    int? CardId { get; }

    /// <summary>
    /// Gets a description of the purchases transaction.
    /// </summary>
    string PurchaseType { get; }

    ///<summary>
    /// Gets the memo for the transaction.
    ///</summary>
    string Memo { get; }

    /// <summary>
    /// Gets the transaction's default memo.
    /// </summary>
    string DefaultMemo { get; }

    /// <summary>
    /// Gets a value indicating whether the transaction is reversible or not.
    /// </summary>
    bool CanReverse { get; }
  }
}
