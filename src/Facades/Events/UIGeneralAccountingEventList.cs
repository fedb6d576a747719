/*
 * Binds the generic UIEntityList base to UIGeneralAccountingEvent and IGeneralAccountingEvent,
 * adding only two constructors that defer to the base.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIGeneralAccountingEventList : UIEntityList<UIGeneralAccountingEvent, IGeneralAccountingEvent>
    {
        public UIGeneralAccountingEventList()
        {
        }

        /// <summary>
        /// Passes the supplied entities straight to the base constructor and adds no logic of its
        /// own.
        /// </summary>
        public UIGeneralAccountingEventList(IEnumerable<IGeneralAccountingEvent> list) : base(list)
        {
        }
    }
}
