// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
namespace VALNEVIK.Huxley.API.Services.Entities
{
    /// <summary>
    /// Reads and makes the actions of one kind.
    /// </summary>
    public interface IActionServiceBase<T> : IBusinessObjectService<T> where T : class, IAction
    {
        T GetNewItem();
    }
}
