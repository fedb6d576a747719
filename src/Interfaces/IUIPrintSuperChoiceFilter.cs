using VALNEVIK.Huxley.UI.Model.Facades.CustomLists;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Represents a filter containing criteria parameters used when processing the UIPaySuperAlloc ui model.
  /// </summary>
  public interface IUIPrintSuperChoiceFilter
  {
    /// <summary>
    /// Gets or sets a boolean indicating whether a card is selected
    /// </summary>
    bool IsSelectedCard { get; set; }

    /// <summary>
    /// Gets or sets a boolean indicating whether inactive employees should be included.
    /// </summary>
    bool IncludeInactiveEmployees { get; set; }

    /// <summary>
    /// Gets or sets the string containing the selected card numbers.
    /// </summary>
    string Identifiers { get; set; }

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
