using System;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Represents a filter containing criteria parameters used when processing the UIPrintCheques ui model.
  /// </summary>
  public interface IUIPrintChequesFilter
  {
    /// <summary>
    /// Gets or sets the bank account.
    /// </summary>
    UIAccount Account { get; set; }

    /// <summary>
    /// Gets or sets the first cheque number.
    /// </summary>
    string FirstChequeNumberInPrinter { get; set; }

    /// <summary>
    /// Gets or sets the type of payment i.e. paychecks, liability checks, or all
    /// </summary>
    ChequeTypeFilter ChequeType { get; set; }

    /// <summary>
    /// Gets or sets the number of copies of printing each check will be printed.
    /// </summary>
    short PrintNCopiesOfEach { get; set; }

    /// <summary>
    /// Gets or sets a boolean indicating whether only unprinted checks should be shown.
    /// </summary>
    bool SelectUnprintedOnly { get; set; }

    /// <summary>
    /// Gets or sets the earliest checks date to include in the filter.
    /// </summary>
    /// <value>The start date for the date range.</value>
    DateTime? FromDate { get; set; }

    /// <summary>
    /// Gets or sets the most recent date to include in the filter.
    /// </summary>
    /// <value>The end date for the date range.</value>
    DateTime? ToDate { get; set; }

    /// <summary>
    /// Gets or sets the earliest checks Id to include in the filter.
    /// </summary>
    string ChequeFromId { get; set; }

    /// <summary>
    /// Gets or sets the latest checks Id to include in the filter.
    /// </summary>
    string ChequeToId { get; set; }

    /// <summary>
    /// Gets or sets the form to be printed for the cheques
    /// </summary>
    short SelectedFormforCheque { get; set; }
  }
}
