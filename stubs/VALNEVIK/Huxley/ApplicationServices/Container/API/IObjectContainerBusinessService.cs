// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// Loads a container for a stored record by id, or a new one.
    /// </summary>
    public interface IObjectContainerBusinessService<TContainerType> : IObjectContainerProcessService<TContainerType> where TContainerType : class, IObjectContainer
    {
        ICompositeObject<TContainerType> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);

        ICompositeObject<TContainerType> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions);
    }
}
