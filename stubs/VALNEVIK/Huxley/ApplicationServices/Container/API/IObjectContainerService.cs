// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// Loads a container together with the cache sections that are newer than the caller's
    /// object set versions.
    /// </summary>
    public interface IObjectContainerService<TContainerType> : IServiceBase where TContainerType : class, IObjectContainer
    {
        ICompositeObject<TContainerType> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions);
    }
}
