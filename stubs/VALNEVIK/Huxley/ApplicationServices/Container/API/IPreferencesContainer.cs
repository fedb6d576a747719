// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// The company's and the signed-in user's preferences a preferences screen edits.
    /// </summary>
    public interface IPreferencesContainer : IObjectContainer
    {
        ICompanyPreferences CompanyPreferences { get; set; }
        
        IUserPreferences UserPreferences { get; set; }
    }
}
