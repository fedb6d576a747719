// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.TimeBilling;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IActivityDetailContainerService : IObjectContainerBusinessService<IActivityDetailContainer>
    {
        ICompositeObject<IActivityDetailContainer> GetContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions, int id, int currentYearIndex, int previousYearIndex);

        ICompositeObject<IActivityDetailContainer> GetNewContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions, int currentYearIndex, int previousYearIndex);
    }
}
