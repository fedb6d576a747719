// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The sent e-mail log screen: the e-mails the stand-in e-mail service delivered.
    /// </summary>
    public class SentEmailLogContainerService : StandInContainerService<ISentEmailLogContainer>, ISentEmailLogContainerService
    {
        public SentEmailLogContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IList<ISentEmailLogProjection> GetSentEmailLog(ISentEmailLogContainer sentEmailLog)
        {
            return EmailOutbox.Log(Data, sentEmailLog.FromDate, sentEmailLog.ToDate);
        }

        protected override ISentEmailLogContainer Load(int? id) => new SentEmailLogContainer();

        protected override void Save(ISentEmailLogContainer container)
        {
        }
    }
}
