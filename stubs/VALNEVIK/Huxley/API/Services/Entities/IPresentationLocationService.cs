// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    public interface IPresentationLocationService : IServiceBase
    {
        /// <summary>
        /// True when the company file keeps stock in more than one location.
        /// </summary>
        bool IsMultiLocation();
    }
}
