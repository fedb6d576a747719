// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PreferencesContainer : IPreferencesContainer
    {
        public ICompanyPreferences CompanyPreferences { get; set; }
        
        public IUserPreferences UserPreferences { get; set; }
    }
}
