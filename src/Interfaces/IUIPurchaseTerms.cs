using System;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// The model interface for purchase terms.
  /// </summary>
  public interface IUIPurchaseTerms : IUICreditTerms
  {
    /// <summary>
    /// Gets the date a discount was received.
    /// </summary>
    DateTime DiscountDate { get; }

    /// <summary>
    /// Gets the amount of any discount received.
    /// </summary>
    API.Base.IUIAmount DiscountAmount { get; }

    /// <summary>
    /// Gets the date the transaction is due.
    /// </summary>
    DateTime DueDate { get; }

    /// <summary>
    /// Gets the monthly finance charge for the transaction.
    /// </summary>
    decimal MonthFinanceCharge { get; }
  }
}
