// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.EventTemplates
{
    public interface ISaleEventTemplateService : IBusinessObjectService<ISaleEventTemplate>
    {
    }
}
