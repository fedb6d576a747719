/*
 * A company-file-bound UIContext that adds nothing of its own beyond the constructor.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;

    public class OAuthLoginContext : UIContext
    {
        public OAuthLoginContext(IUICompanyFile companyFile) : base(companyFile) { }
    }
}
