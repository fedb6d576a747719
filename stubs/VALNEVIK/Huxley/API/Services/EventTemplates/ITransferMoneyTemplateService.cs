// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Base;

namespace VALNEVIK.Huxley.API.Services.EventTemplates
{
    public interface ITransferMoneyTemplateService : IService
    {
    }
}
