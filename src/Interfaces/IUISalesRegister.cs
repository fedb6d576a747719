using System;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// UI Interface for sales register.
  /// </summary>
  public interface IUISalesRegister
  {
    /// <summary>
    /// Gets the register ID for the sales transaction.
    /// </summary>
    int Id { get; }

    /// <summary>
    /// Gets the date of the sales transaction.
    /// </summary>
    DateTime DateOccurred { get; }

    /// <summary>
    /// Gets the number of the sales transaction.
    /// </summary>
    string EventId { get; }

    /// <summary>
    /// Gets the purchase order number for the sales transaction.
    /// </summary>
    string CustomerPurchaseOrderIdentifier { get; }

    /// <summary>
    /// Gets the customer displayed id and summary name for the transaction.
    /// </summary>
    string CustomerName { get; }

    /// <summary>
    /// Gets the total amount of the sales transaction.
    /// </summary>
    IUIAmount Amount { get; }

    /// <summary>
    /// Gets the total amount in foreign currency of the transaction.
    /// </summary>
    decimal? AmountForeign { get; }

    /// <summary>
    /// Gets the Id of the transaction's foreign currency.
    /// </summary>
    int? ForeignCurrencyId { get; }

    /// <summary>
    /// Gets a value indicating whether the transaction is held in a foreign currency. Read this
    /// together with ForeignCurrencyId, ForeignCurrencyCode, AmountForeign, BalanceDueForeign and
    /// CreditAmountForeign, which are nullable or may be empty for a transaction that is not in a
    /// foreign currency.
    /// </summary>
    bool IsForeignCurrency { get; }

    /// <summary>
    /// Gets the code for the transaction's foreign currency.
    /// </summary>
    string ForeignCurrencyCode { get; }

    /// <summary>
    /// Gets the remaining amount outstanding for the transaction.
    /// </summary>
    decimal BalanceDue { get; }

    /// <summary>
    /// Gets the remaining amount outstanding for the transaction in currency.
    /// </summary>
    decimal? BalanceDueForeign { get; }

    /// <summary>
    /// Gets the credit amount against the total.
    /// </summary>
    decimal CreditAmount { get; }

    /// <summary>
    /// Gets the credit amount against the total in foreign currency.
    /// </summary>
    decimal? CreditAmountForeign { get; }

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
    /// Gets the ID of the sales card associated with the transaction.
    /// </summary>
    int? CardId { get; }

    /// <summary>
    /// Gets a description of the sales transaction.
    /// </summary>
    string SaleType { get; }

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

    /// <summary>
    /// Determines whether the transaction is a historical historical or is in the current period.
    /// </summary>
    bool IsHistorical { get; }

    /// <summary>
    /// Gets or sets a flag indicating if the transaction has attached documents.
    /// </summary>
    bool HasAttachedDocuments { get; set; }

    /// <summary>
    /// Sets the card whose address the transaction uses, and the Card property below reports that
    /// card. The cardChange flag tells the implementation whether the card itself has changed, as
    /// opposed to being set again. Callers should pass it truthfully so the implementation can tell
    /// a new card from a repeat of the current one.
    /// </summary>
    void SetCardForAddress(Facades.Cards.UICardLookup card, bool cardChange);

    /// <summary>
    /// Gets the UICardLookup object passed in.
    /// </summary>
    UICardLookup Card { get; }
  }
}
