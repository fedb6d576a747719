// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IObjectContainerBusinessEventService<TContainerType> : IObjectContainerBusinessService<TContainerType> where TContainerType : class, IObjectContainer
    {
        ICompositeObject<TContainerType> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);
    }
}
