/*
 * Read-only UI wrapper over a location summary, passing through its numeric Id, LocationId string,
 * name and active flag.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Locations
{
    public class UILocationSummary : UIObject<ILocationSummary>
    {
        public UILocationSummary(ILocationSummary location) : base(location) { }


        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public string LocationId
        {
            get { return BusinessObject.LocationId; }
        }

        public string LocationName
        {
            get { return BusinessObject.LocationName; }
        }

        public bool IsActive
        {
            get { return BusinessObject.IsActive; }
        }

        /// <summary>
        /// Identity comes from the numeric Id, not the LocationId string, and is never null.
        /// </summary>
        public override int? GetIdentity()
        {
            return Id;
        }
    }
}
