// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.IAPI.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface ICustomListsValueContainer : IObjectContainer
    {
        IList<ICustomList> CustomLists { get; }
        IList<ICustomListValue> CustomListValues { get; }
    }
}
