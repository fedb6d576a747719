// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    public interface ILocationService : IBusinessObjectService<ILocation>
    {
        /// <summary>
        /// The id of the primary location, or null when there is none.
        /// </summary>
        int? GetDefaultLocationId();
    }
}
