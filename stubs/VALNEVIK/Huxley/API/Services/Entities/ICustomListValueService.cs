// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    public interface ICustomListValueService : IServiceBase
    {
        /// <summary>
        /// The stored values with these ids; ids with no value are left out.
        /// </summary>
        IEnumerable<ICustomListValue> GetMultipleItemsById(IEnumerable<int> ids);

        ICustomListValue GetItemById(int id);
    }
}
