// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    public interface IPriceLevelService : IServiceBase
    {
        IEnumerable<IPriceLevel> GetAllItems();
    }
}
