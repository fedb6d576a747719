using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Sales Order or Quote number customization.
  /// </summary>
  public interface IUISalesNumbering
  {
    /// <summary>
    /// Flag indicating separate numbersing sequence.
    /// </summary>
    bool UseSeparateNumbering { get; set; }

    /// <summary>
    /// Sales Order numbering sequence. Can be empty if Converting from sales order to invoice is used.
    /// </summary>
    IEnumerable<IUISalesSequence> Sequences { get; set; }
  }
}
