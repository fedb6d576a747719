/*
 * Reads the sent email log for the UI: GetEmptyContainer gives the base class a fresh
 * SentEmailLogContainer, and GetEmailLogProjections passes the given container straight to the
 * container service and returns its projections.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public class SendEmailLogContext : UIContextBusinessContainer<ISentEmailLogContainer, ISentEmailLogContainerService>, ISendEmailLogContext
    {
        public SendEmailLogContext(IUICompanyFile companyFile) : base(companyFile) { }
        public SendEmailLogContext(IUIContext context) : base(context) { }

        protected override ISentEmailLogContainer GetEmptyContainer()
        {
            return new SentEmailLogContainer();
        }

        public IList<ISentEmailLogProjection> GetEmailLogProjections(ISentEmailLogContainer sentEmailLog)
        {
            return ContainerService.GetSentEmailLog(sentEmailLog);
        }
    }
}
