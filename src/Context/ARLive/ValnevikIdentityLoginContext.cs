/*
 * Provides a plain UI context built on a company file, adding nothing to its base class.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public class ValnevikIdentityLoginContext : UIContext
    {
        public ValnevikIdentityLoginContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
