/*
 * Context for the MDI parent window, built from the application or from a company file, with no
 * behaviour beyond UIContext.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using API.Base;
    using Facades.Common;

    public class MdiParentContext : UIContext, IMdiParentContext
    {
        public MdiParentContext(IUIApplication application) : base(application)
        {
        }

        public MdiParentContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
