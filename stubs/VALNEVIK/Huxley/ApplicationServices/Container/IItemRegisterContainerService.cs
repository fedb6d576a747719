// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IItemRegisterContainerService : IObjectContainerService<IItemRegisterContainer>
    {
        ICompositeObject<IItemRegisterContainer> GetItemRegisterList(IEnumerable<IObjectSetVersion> objectSetVersions, DateTime today, DateTime fromDate, DateTime toDate, int? itemId);
    }
}
