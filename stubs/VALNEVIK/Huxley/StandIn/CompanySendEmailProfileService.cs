// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The company's e-mail sending profiles.
    /// </summary>
    public class CompanySendEmailProfileService : StandInService, ICompanySendEmailProfileService
    {
        public CompanySendEmailProfileService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompanySendEmailProfile GetCompanySendEmailProfileByDefaultEmailSenderId(int defaultEmailSenderId)
        {
            return Data.Get<ICompanySendEmailProfile>(SetType.CompanySendEmailProfile, defaultEmailSenderId);
        }
    }
}
