using System;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Defines a filter containing criteria parameters used when processing the UIReviewReportableTransactions ui model.
  /// </summary>
  public interface IUIReviewReportableTransactionsFilter
  {
    /// <summary>
    /// Gets or sets the earliest transactions date to include in the filter.
    /// </summary>
    /// <value>The start date for the date range.</value>
    DateTime? FromDate { get; set; }

    /// <summary>
    /// Gets or sets the most recent date to include in the filter.
    /// </summary>
    /// <value>The end date for the date range.</value>
    DateTime? ToDate { get; set; }

    /// <summary>
    /// Gets the primary key identifier of the selected card.
    /// </summary>
    int? CardId { get; set; }

    /// <summary>
    /// Gets or sets the card.
    /// </summary>
    UICard Card { get; set; }

    /// <summary>
    /// Gets or sets whether to only show reportable transactions.
    /// </summary>
    bool ReportableOnly { get; set; }
  }
}
