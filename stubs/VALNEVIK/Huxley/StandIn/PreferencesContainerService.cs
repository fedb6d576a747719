// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The preferences screen: the company's preferences and the signed-in user's.
    /// </summary>
    public class PreferencesContainerService : StandInContainerService<IPreferencesContainer>, IPreferencesContainerService
    {
        public PreferencesContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IPreferencesContainer Load(int? id)
        {
            return new PreferencesContainer
            {
                CompanyPreferences = Data.Single<ICompanyPreferences>(SetType.CompanyPreference),
                UserPreferences = Data.Find<IUserPreferences>(SetType.UserPreferences, p => p.UserRecordId == CompanyFile.UserId),
            };
        }

        /// <summary>
        /// Stores what the container holds; user preferences always belong to the signed-in user.
        /// </summary>
        protected override void Save(IPreferencesContainer container)
        {
            if (container.CompanyPreferences != null)
            {
                Data.Save(SetType.CompanyPreference, container.CompanyPreferences);
            }
            if (container.UserPreferences != null)
            {
                Record.Set(container.UserPreferences, nameof(IUserPreferences.UserRecordId), CompanyFile.UserId);
                Data.Save(SetType.UserPreferences, container.UserPreferences);
            }
        }
    }
}
