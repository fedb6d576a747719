using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Users;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Defines the CompanyPreferences property.
  /// </summary>
  public interface IUIPreferences
  {
    /// <summary>
    /// Gets the UICompanyPreferences object which contains the company preferences. 
    /// </summary>
    UICompanySettings CompanyPreferences { get; }

    /// <summary>
    ///  Gets UIUserPreferences object which contains user preferences.
    /// </summary>
    UIUserPreferences UserPreferences { get; }
  }
}
