/*
 * An application-level context, built from the UI application rather than a company file.
 * ApplicationLicence exposes the licence business object and reads it through Application.Licence
 * on each access.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using VALNEVIK.Huxley.API.Security.Licensing;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    
    public class UploadOfflineFileContext : UIContext, IUploadOfflineFileContext
    {
        public UploadOfflineFileContext(IUIApplication application) : base(application)
        {
        }

        public IApplicationLicence ApplicationLicence
        {
            get { return Application.Licence.BusinessObject; }
        }
    }
}
