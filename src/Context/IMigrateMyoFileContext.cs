using VALNEVIK.Huxley.API.Security.Licensing;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// This is the interface for the Migrate VALNEVIK Context which holds all 
    /// the methods that interact with the Services for creating a new Company.
    /// It is inherited by UIMigrateMyoFileContext
    /// </summary>
    public interface IMigrateMyoFileContext : IUIContext
    {
        /// <summary>
        /// Gets the AP_INFORMATION application license.
        /// </summary>
        IApplicationLicence ApplicationLicence { get; }
    }
}
