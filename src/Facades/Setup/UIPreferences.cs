/*
 * Gathers company preferences, user preferences and a company send-email profile under one
 * preferences facade. Each child is handed in after construction through its own setter. When a
 * child is the concrete UI type, it is bound so its property changes pass up through this object.
 * Both preference children also receive a validator service created from the context.
 * GetObjectByMapping routes a mapping to the matching preferences child, and Cleanup unbinds those
 * two children before the base cleanup.
 */
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Users;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Setup
{
    public class UIPreferences : UIObject<IUIPreferences>
    {
        private IUICompanyPreferences _companyPreferences;
        private IUIUserPreferences _userPreferences;
        private IUICompanySendEmailProfile _companySendEmailProfile;
        
        public IUICompanyPreferences CompanyPreferences => _companyPreferences;

        public IUIUserPreferences UserPreferences => _userPreferences;

        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            // Matches on the concrete UI types. The field is returned as is, so it is null if the
            // matching setter has not been called.
            if (mapping.MappedType == typeof(UICompanyPreferences))
            {
                return _companyPreferences;
            }

            if (mapping.MappedType == typeof(UIUserPreferences))
            {
                return _userPreferences;
            }

            return base.GetObjectByMapping(mapping);
        }

        /// <summary>
        /// Calling this again binds the new child without unbinding the earlier one, and Cleanup
        /// unbinds only the child that is current.
        /// </summary>
        public void SetCompanyPreferences(IUICompanyPreferences companyPreferences)
        {
            _companyPreferences = companyPreferences;
            // The service is created before the type check, so it is created even when the child
            // is not a UICompanyPreferences and then goes unused.
            var validator = Context.CreateService<ICompanyPreferencesService>(false);
            // Other implementations of the interface are stored but get neither a validator nor
            // change binding.
            if (_companyPreferences is UICompanyPreferences uiService)
            {
                uiService.SetValidator(validator);
                BindUIPropertyChanged(uiService);
            }
        }

        public void SetUserPreferences(IUIUserPreferences userPreferences)
        {
            _userPreferences = userPreferences;
            var validator = Context.CreateService<IUserPreferencesService>(false);
            // As with company preferences, only a concrete UIUserPreferences gets the validator
            // and the binding.
            if (_userPreferences is UIUserPreferences uiService)
            {
                uiService.SetValidator(validator);
                BindUIPropertyChanged(uiService);
            }
        }

        public override void Cleanup()
        {
            if (_companyPreferences is UICompanyPreferences cmpPreferences)
            {
                UnbindUIPropertyChanged(cmpPreferences);
            }

            if (_userPreferences is UIUserPreferences usrPreferences)
            {
                UnbindUIPropertyChanged(usrPreferences);
            }

            base.Cleanup();
        }

        public virtual void SetCompanySendEmailProfile(IUICompanySendEmailProfile companySendEmailProfile)
        {
            _companySendEmailProfile = companySendEmailProfile;
            // The profile gets no validator. A profile that is not a UICompanySendEmailProfile is
            // stored but not bound.
            if (!(_companySendEmailProfile is UICompanySendEmailProfile UismtpSettings)) return;
            BindUIPropertyChanged(UismtpSettings);
        }

        public IUICompanySendEmailProfile CompanySendEmailProfile => _companySendEmailProfile;
    }
}
