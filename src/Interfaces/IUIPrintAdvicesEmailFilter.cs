using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.CustomLists;
using VALNEVIK.Huxley.UI.Model.Facades.Reporting;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Represents a filter containing criteria parameters used when processing the UIPrintAdvices ui model.
  /// </summary>
  public interface IUIPrintAdvicesEmailFilter
  {
    /// <summary>
    /// Gets or sets the type of payment i.e. paychecks, liability checks, or et
    /// </summary>
    PaymentTypeFilter PaymentType { get; set; }

    /// <summary>
    /// Gets or sets a boolean indicating whether only unprinted checks should be shown.
    /// </summary>
    bool SelectUnprintedOnly { get; set; }

    /// <summary>
    /// Gets or sets the earliest checks date to include in the filter.
    /// </summary>
    /// <value>The start date for the date range.</value>
    System.DateTime? FromDate { get; set; }

    /// <summary>
    /// Gets or sets the most recent date to include in the filter.
    /// </summary>
    /// <value>The end date for the date range.</value>
    System.DateTime? ToDate { get; set; }

    /// <summary>
    /// Gets or sets the earliest checks Id to include in the filter.
    /// </summary>
    string ChequeFromId { get; set; }

    /// <summary>
    /// Gets or sets the latest checks Id to include in the filter.
    /// </summary>
    string ChequeToId { get; set; }

    /// <summary>
    /// Gets or sets the string containing the selected cheque Ids.
    /// </summary>
    string Identifiers { get; set; }

    /// <summary>
    /// Gets or sets the form to be printed for the cheques
    /// </summary>
    UIFormTemplateDefinition FormTemplateDefinition { get; set; }

    /// <summary>
    /// Gets or sets a custom list value associated with the payroll transaction.
    /// </summary>
    UICustomListValue CustomList1Value { get; set; }

    /// <summary>
    /// Gets or sets a custom list value associated with the payroll transaction.
    /// </summary>
    UICustomListValue CustomList2Value { get; set; }

    /// <summary>
    /// Gets or sets a custom list value associated with the payroll transaction.
    /// </summary>
    UICustomListValue CustomList3Value { get; set; }

    /// <summary>
    /// Gets the primary key identifier of the selected card.
    /// </summary>
    int? CardId { get; }

    /// <summary>
    /// Gets or sets the card.
    /// </summary>
    UICard Card { get; set; }
  }
}
