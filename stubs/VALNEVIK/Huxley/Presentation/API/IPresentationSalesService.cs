// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.Presentation.API
{
    public interface IPresentationSalesService : IServiceBase
    {
    }
}
