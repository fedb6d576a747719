using System.Threading.Tasks;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Data fetched from outside services, kept for a while and refreshed on demand.
    /// </summary>
    public interface IExternalServicesDataCache
    {
        T Get<T>(ExternalServicesDataType type);

        Task ForceRefreshAsync(ExternalServicesDataType type);

        bool IsServiceModelExist(ExternalServicesDataType type);
    }
}
