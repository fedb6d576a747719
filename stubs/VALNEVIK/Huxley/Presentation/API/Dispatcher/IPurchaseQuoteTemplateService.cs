// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.Presentation.API.Dispatcher
{
    public interface IPurchaseQuoteTemplateService : IServiceBase
    {
    }
}
