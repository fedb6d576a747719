using System;
using VALNEVIK.Huxley.UI.Model.Facades.TimeBilling;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Represents a time billing line
  /// </summary>
  public interface IUITimeBillingLine
  {
    /// <summary>
    /// Gets or sets the name of item activity.
    /// </summary>
    UIItemActivityLookup ItemActivity { get; set; }

    /// <summary>
    /// Gets or sets the name of activity type.
    /// </summary>
    UIActivity Activity { get; set; }

    /// <summary>
    /// Gets or sets the count of units.
    /// </summary>
    decimal UnitCount { get; set; }

    /// <summary>
    /// Gets or sets the amount of each unit.
    /// </summary>
    decimal UnitAmount { get;set; }

    /// <summary>
    /// Gets or sets the date of the line
    /// </summary>
    DateTime? Date { get; set; }

    /// <summary>
    /// Gets or sets the  value of Rate in the line.
    /// </summary>
    decimal UnitRate { get; set; }

    /// <summary>
    /// Gets or sets the cost of sales.
    /// </summary>
    decimal CostOfSales { get; set; }

    /// <summary>
    /// Gets or sets the total for selected activity.
    /// </summary>
    decimal ItemTotal { get; set; }
  }
}
