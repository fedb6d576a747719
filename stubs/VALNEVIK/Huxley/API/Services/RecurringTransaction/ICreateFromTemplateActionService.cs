// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
namespace VALNEVIK.Huxley.API.Services.RecurringTransaction
{
    /// <summary>
    /// Reads the stored actions of every kind.
    /// </summary>
    public interface ICreateFromTemplateActionService : IBusinessObjectService<ICreateFromTemplateAction>
    {
    }
}
