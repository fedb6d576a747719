/*
 * List of UI entity wrappers over UIObjectList whose constructors only pass a source sequence or
 * list of business objects on to the base, adding no behaviour of their own.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Base
{
    public class UIEntityList<UIEnt, T> : UIObjectList<UIEnt, T>, IUIEntityList<UIEnt, T>
        where UIEnt : class, IUIEntity<T>
		where T: class, IBusinessObject
    {
        public UIEntityList() { }
        public UIEntityList(IEnumerable<T> objectList) : base(objectList) { }
        public UIEntityList(IList<T> objectList) : base(objectList) { }
    }
}
