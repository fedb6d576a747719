// Business-layer stand-in.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The company's e-mail sending profiles: without an id the company's default one. A profile
    /// needs a sender name and a reply-to address of the form name@domain.
    /// </summary>
    public class CompanySendEmailProfileContainerService : StandInContainerService<ICompanySendEmailProfileContainer>, ICompanySendEmailProfileContainerService
    {
        private static readonly Regex EmailAddress = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public CompanySendEmailProfileContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override ICompanySendEmailProfileContainer Load(int? id)
        {
            var profileId = id ?? Record.Get<int?>(Data.Single<ICompanyPreferences>(SetType.CompanyPreference), "DefaultSendEmailProfileId") ?? 0;
            var profile = Data.Get<ICompanySendEmailProfile>(SetType.CompanySendEmailProfile, profileId);
            return profile == null ? null : new CompanySendEmailProfileContainer { CompanySendEmailProfile = profile };
        }

        protected override ICompanySendEmailProfileContainer LoadNew()
        {
            return new CompanySendEmailProfileContainer { CompanySendEmailProfile = Record.Create<ICompanySendEmailProfile>() };
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var profile = (entity as ICompanySendEmailProfileContainer)?.CompanySendEmailProfile;
            if (profile == null)
            {
                yield break;
            }
            if (string.IsNullOrWhiteSpace(profile.FromName))
            {
                yield return ValidationFinding.Error(profile, nameof(profile.FromName), RuleCode.StringRequired);
            }
            if (string.IsNullOrWhiteSpace(profile.ReplyToEmail))
            {
                yield return ValidationFinding.Error(profile, nameof(profile.ReplyToEmail), RuleCode.StringRequired);
            }
            else if (!EmailAddress.IsMatch(profile.ReplyToEmail))
            {
                yield return ValidationFinding.Error(profile, nameof(profile.ReplyToEmail), RuleCode.EmailAddressNotValid);
            }
        }

        /// <summary>
        /// Stores the profile; the first profile of a company without a default becomes it.
        /// </summary>
        protected override void Save(ICompanySendEmailProfileContainer container)
        {
            if (container.CompanySendEmailProfile == null)
            {
                return;
            }
            var id = Data.Save(SetType.CompanySendEmailProfile, container.CompanySendEmailProfile);
            var preferences = Data.Single<ICompanyPreferences>(SetType.CompanyPreference);
            if (preferences != null && (Record.Get<int?>(preferences, "DefaultSendEmailProfileId") ?? 0) == 0)
            {
                Record.Set(preferences, "DefaultSendEmailProfileId", (int?)id);
                Data.Save(SetType.CompanyPreference, preferences);
            }
        }
    }
}
