// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace Huxley.Sync.Client
{
    /// <summary>
    /// Keeps local copies of online files in step.
    /// </summary>
    public interface IFileSyncService
    {
        SyncDetails DetermineSyncDetailsFromCompanyFile(IIntCompanyFile companyFile);
    }
}
