/*
 * Connects the UI to the company send-email profile container service, constructed from a company
 * file or from another UI context. Its only behaviour of its own is the empty-container override,
 * which returns a new CompanySendEmailProfileContainer on each call.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using VALNEVIK.Huxley.API.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Context.Base;

    public class CompanySendEmailProfileContext : UIContextBusinessContainer<ICompanySendEmailProfileContainer, ICompanySendEmailProfileContainerService>, ICompanySendEmailProfileContext
    {
        public CompanySendEmailProfileContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        public CompanySendEmailProfileContext(IUIContext context)
            : base(context)
        {
        }

        protected override ICompanySendEmailProfileContainer GetEmptyContainer()
        {
            return new CompanySendEmailProfileContainer();
        }
    }
}
