/*
 * A minimal UI context whose only member is the application licence.
 */
using VALNEVIK.Huxley.API.Security.Licensing;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IUploadOfflineFileContext : IUIContext
    {
        IApplicationLicence ApplicationLicence { get; }
    }
}
