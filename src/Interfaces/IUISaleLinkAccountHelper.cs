namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Interface for <see cref="IUIFinancialLine"/> helper
  /// </summary>
  public interface IUISaleLinkAccountHelper
  {
    /// <summary>
    /// Gets the freight line
    /// </summary>
    IUIFinancialLine FreightLine { get; }

    /// <summary>
    /// Gets the freight amount
    /// </summary>
    decimal FreightAmount { get; }

    /// <summary>
    /// Gets the paid today amount
    /// </summary>
    decimal PaidToday { get; }

    /// <summary>
    /// Set the freight account in the freight line
    /// </summary>
    /// <param name="accountId">The account id</param>
    void SetFreightAccount(int? accountId);
  }
}
