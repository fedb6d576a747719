/*
 * Business-container context for preferences, created from a company file or an existing context.
 * It supplies a new PreferencesContainer whenever the base asks for an empty one.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using VALNEVIK.Huxley.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Context.Base;

    public class PreferencesContext : UIContextBusinessContainer<IPreferencesContainer, IPreferencesContainerService>, IPreferencesContext
    {
        public PreferencesContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public PreferencesContext(IUIContext context) : base(context)
        {
        }

        protected override IPreferencesContainer GetEmptyContainer()
        {
            return new PreferencesContainer();
        }
    }
}
