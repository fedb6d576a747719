using System;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Interface for the sale terms UI model.
  /// </summary>
  public interface IUISaleTerms : IUICreditTerms
  {
    /// <summary>
    /// Gets the date of the discount for the transaction.
    /// </summary>
    DateTime DiscountDate { get; }

    /// <summary>
    /// Gets the amount deducted if the transaction is paid on or before the discount date.
    /// </summary>
    API.Base.IUIAmount DiscountAmount { get; }

    /// <summary>
    /// Gets the date the transaction is due.
    /// </summary>
    DateTime DueDate { get; }

    /// <summary>
    /// Gets the percentage amount used to calculate the service fee.
    /// </summary>
    decimal MonthFinanceCharge { get; }
  }
}
