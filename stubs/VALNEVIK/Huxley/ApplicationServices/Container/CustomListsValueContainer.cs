// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.IAPI.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class CustomListsValueContainer : ICustomListsValueContainer
    {
        public IList<ICustomList> CustomLists { get; set; } = new List<ICustomList>();
        public IList<ICustomListValue> CustomListValues { get; set; } = new List<ICustomListValue>();
    }
}
