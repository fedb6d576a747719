/*
 * Wraps an activity summary for display. Its fields are passed straight through from the business
 * object, and the unit type and chargeable flag are turned into localised text.
 */
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    public class UIActivitySummary : UIObject<IActivitySummary>
    {
        public UIActivitySummary(IActivitySummary summary)
            : base(summary)
        {
        }

        public string Identifier
        {
            get { return BusinessObject.Identifier; }
        }

        public string Name
        {
            get { return BusinessObject.Name; }
        }

        public ActivityUnit UnitType
        {
            get { return BusinessObject.UnitType; }
        }

        public bool Chargeable
        {
            get { return BusinessObject.Chargeable; }
        }

        public bool IsInactive
        {
            get { return BusinessObject.IsInactive; }
        }

        public string ActivityUnitTypeString
        {
            get
            {
                // Only NonHourly gets its own text; every other unit type is shown as hourly.
                if (UnitType == ActivityUnit.NonHourly)
                {
                    return Resources.Languages.Activity_NonHourly;
                }

                return Resources.Languages.Activity_Hourly;
            }
        }

        public string ChargeableStatusString
        {
            get
            {
                // The chargeable flag alone picks between the two resource texts.
                if (Chargeable)
                {
                    return Resources.Languages.Activity_Chargeable;
                }

                return Resources.Languages.Activity_NonChargeable;
            }
        }

        /// <summary>
        /// The identity is the activity's id from the business object, so it is never null here.
        /// </summary>
        public override int? GetIdentity()
        {
            return Id;
        }

        public int Id
        {
            get
            {
                return BusinessObject.Id;
            }
        }
    }
}
