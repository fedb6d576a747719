// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.TimeBilling;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IBalancesJobContainerService : IObjectContainerBusinessService<IBalancesJobContainer>
    {
        ICompositeObject<IBalancesJobContainer> GetBalancesJobContainer(int jobId);
    }
}
