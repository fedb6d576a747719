// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Services.Core
{
    /// <summary>
    /// Reads one kind of stored record.
    /// </summary>
    public interface IBusinessObjectService<T> : IServiceBase where T : class, IBusinessObject
    {
        /// <summary>
        /// The stored record with this id, or null when there is none.
        /// </summary>
        T GetItemById(int id);
    }
}
