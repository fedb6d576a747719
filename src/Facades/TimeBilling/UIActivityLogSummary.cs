/*
 * Read-only UI view of an activity log summary row that exposes its fields and derives net and
 * unbilled unit counts. Both derived counts are zero when the activity isn't chargeable, whatever
 * units were logged. Identity is the business object's Id.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    public class UIActivityLogSummary : UIObject<IActivityLogSummary>
    {
        public UIActivityLogSummary(IActivityLogSummary logSummary) : base(logSummary)
        { 
        }

        public int? CustomerId { get { return BusinessObject.CustomerId; } }
        public DateTime? ActivitySlipDate { get { return BusinessObject.ActivitySlipDate; } }
        public int ActivityId { get { return BusinessObject.ActivityId; } }
        public string ActivityName { get { return BusinessObject.ActivityName; } }
        public string CustomerName { get { return BusinessObject.CustomerName; } }
        public decimal UnitCount { get { return BusinessObject.UnitCount; } }
        public DateTime? StartTime { get { return BusinessObject.StartTime; } }
        public DateTime? EndTime { get { return BusinessObject.EndTime; } }
        public string Notes { get { return BusinessObject.Notes; } }
        public string Identifier { get { return BusinessObject.Identifier; } }
        public decimal AdjustmentCount { get { return BusinessObject.AdjustmentCount; } }
        public decimal AlreadyBilledCount { get { return BusinessObject.AlreadyBilledCount; } }
        public bool IsActivityChargeable { get { return BusinessObject.IsActivityChargeable; } }

        public decimal Net
        {
            get
            {
                if (!IsActivityChargeable)
                    return 0;

                // Adjustments are added, so a negative adjustment reduces the total. Example: 8
                // units with an adjustment of -1 gives 7.
                return UnitCount + AdjustmentCount;
            }

        }


        public decimal Balance
        {
            get
            {
                if (!IsActivityChargeable)
                    return 0;

                // Subtracts units already billed. Example: 8 units, adjustment -1 and 5 billed
                // gives 2. The result is negative when more has been billed than the net count.
                return UnitCount + AdjustmentCount - AlreadyBilledCount;
            }
        }
        public override int? GetIdentity()
        {
            return Id;
        }

        public int Id
        {
            get { return BusinessObject.Id; }
        }
    }
}
