using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Sales sequence item.
  /// </summary>
  public interface IUISalesSequence
  {
    /// <summary>
    /// Displayed ID for starting sequence.
    /// </summary>
    string DisplayID { get; set; }

    /// <summary>
    /// Type - Quote or Sales Order.
    /// </summary>
    IdentifierSequenceEventType Type { get; set; }

    /// <summary>
    /// Type name.
    /// </summary>
    string TypeName { get; set; }

    /// <summary>
    /// Transaction ID validation error message.
    /// </summary>
    string ValidationError { get; set; }
  }
}
