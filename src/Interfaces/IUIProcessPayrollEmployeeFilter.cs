using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Facades.CustomLists;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Represents a filter containing criteria parameters used when processing the UIProcessPayrollEmployee ui model.
  /// </summary>
  public interface IUIProcessPayrollEmployeeFilter
  {
    /// <summary>
    /// Gets or sets the employment type.
    /// </summary>
    PayrollEmploymentType EmploymentType { get; set; }

    /// <summary>
    /// Gets or sets the employment statuses.
    /// </summary>
    PayrollEmploymentStatus EmploymentStatus { get; set; }

    /// <summary>
    /// Gets or sets the selected employment classifications.
    /// </summary>
    IEnumerable<UIEmploymentClassificationLookup> EmploymentClassificationFilter { get; set; }

    /// <summary>
    /// Gets or sets the custom list1 filter.
    /// </summary>
    IEnumerable<UICustomListValueLookup> CustomList1Filter { get; set; }

    /// <summary>
    /// Gets or sets the custom list2 filter.
    /// </summary>
    IEnumerable<UICustomListValueLookup> CustomList2Filter { get; set; }

    /// <summary>
    /// Gets or sets the custom list3 filter.
    /// </summary>
    IEnumerable<UICustomListValueLookup> CustomList3Filter { get; set; }

    /// <summary>
    /// Gets or sets the string containing the selected card numbers.
    /// </summary>
    string Identifiers { get; set; }
  }
}
