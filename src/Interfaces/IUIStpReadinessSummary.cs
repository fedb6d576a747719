namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Represents a Single Touch Payroll readiness service alert
  /// </summary>
  public interface IUIStpReadinessSummary
  {
    /// <summary>
    /// Gets the details of the STP readiness alert. 
    /// </summary>
    string Details { get; }

    /// <summary>
    /// Gets a value which Give further detail as to the error that occured
    /// </summary>
    string Error { get; }

    /// <summary>
    /// Gets a value indicating which of the various types of alerts this represents
    /// </summary>
    string Kind { get; }
  }
}
