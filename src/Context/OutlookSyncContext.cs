/*
 * Context bound to a company file that adds nothing to the UIContext base beyond its constructor.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class OutlookSyncContext : UIContext
    {
        public OutlookSyncContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
