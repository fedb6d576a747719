/*
 * A typed list of UIActivity facades over IActivity entities, created empty or from a sequence
 * given to the base.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    using System.Collections.Generic;
    using VALNEVIK.Huxley.API.Entities.TimeBilling;
    using Base;

	public class UIActivityList : UIEntityList<UIActivity, IActivity>
    {
        public UIActivityList()
        {
        }

        public UIActivityList(IEnumerable<IActivity> ActivitiesList)
            : base(ActivitiesList)
        {
        }
    }
}
