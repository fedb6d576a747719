using System;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Represents a filter containing criteria parameters used when processing the UIPrintEmail ui model.
  /// </summary>
  public interface IUIPrintEmailFilter
  {
    /// <summary>
    /// Gets or sets the type of cards to display.
    /// </summary>
    CardSearchType CardType { get; set; }

    /// <summary>
    /// Gets or sets the postcode.
    /// </summary>
    /// <value>The postcode.</value>
    string Postcode { get; set; }

    /// <summary>
    /// Gets or sets the latest contact date used to filter by when the customer was last contacted.
    /// </summary>
    DateTime? LastContactBefore { get; set; }

    /// <summary>
    /// Gets or sets the latest recontact date used to filter by the recontact on dte.
    /// </summary>
    DateTime? RecontactOnOrBefore { get; set; }

    /// <summary>
    /// Gets or sets the string containing the selected card numbers.
    /// </summary>
    string Identifiers { get; set; }

    /// <summary>
    /// Gets or sets the key to the first custom list.
    /// </summary>
    int? CustomList1Value { get; set; }

    /// <summary>
    /// Gets or sets the key to the second custom list.
    /// </summary>
    int? CustomList2Value { get; set; }

    /// <summary>
    /// Gets or sets the key to the third custom list.
    /// </summary>
    int? CustomList3Value { get; set; }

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
