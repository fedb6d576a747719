// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    /// <summary>
    /// The company file's user roles.
    /// </summary>
    public interface IRoleService : IServiceBase
    {
        IEnumerable<IRole> GetAllItems();
    }
}
