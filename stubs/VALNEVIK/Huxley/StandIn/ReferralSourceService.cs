// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stored referral sources by id.
    /// </summary>
    public class ReferralSourceService : StoredRecordService<IReferralSource>, IIntReferralSourceService
    {
        public ReferralSourceService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override SetType Set => SetType.ReferralSource;
    }
}
