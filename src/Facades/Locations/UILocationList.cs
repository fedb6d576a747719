/*
 * Typed UI list of UILocation wrappers over location entities; it is created empty or from a
 * sequence handed to the UIEntityList base.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Locations
{
    public class UILocationList : UIEntityList<UILocation, ILocation>
    {
        public UILocationList() { }
        public UILocationList(IEnumerable<ILocation> LocationList) : base(LocationList) { }
    }
}
