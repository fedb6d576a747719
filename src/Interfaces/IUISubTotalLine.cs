namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Represents a sub-total line in the presentation layer.
  /// </summary>
  public interface IUISubTotalLine
  {
    /// <summary>
    /// Gets the sub-total amount.
    /// </summary>
    API.Base.IUIAmount Amount { get; }

    /// <summary>
    /// Gets the sub-total foreign amount.
    /// </summary>
    decimal AmountForeign { get; }
  }
}
