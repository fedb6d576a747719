// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Base;
namespace VALNEVIK.Huxley.API.Services.EventTemplates
{
    public interface ITransferMoneyTemplateService : IService, IBusinessObjectService<ITransferMoneyEventTemplate>
namespace VALNEVIK.Huxley.API.Services.EventTemplates
{
    public interface ITransferMoneyTemplateService : IBusinessObjectService<ITransferMoneyEventTemplate>
    {
    }
}
