// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// Takes in the file the accountant sends back.
    /// </summary>
    public interface IReceiveFromAccountantService : IServiceBase
    {
    }
}
