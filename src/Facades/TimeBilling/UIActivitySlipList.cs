using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Services.TimeBilling;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
    /// <summary>
    /// Represents a collection of UIActivitySlips
    /// </summary>
    public class UIActivitySlipList : UIEntityList<UIActivitySlip, IActivitySlip>
    {
        public UIActivitySlipList()
        {
        }

        public UIActivitySlipList(IEnumerable<IActivitySlip> activitysliplist)
            : base(activitysliplist)
        {
        }

        public int CardId { get; set; }

        public DateTime SlipDate { get; set; }
        
        /// <summary>
        /// Creates a new instance of the business object wrapped by this UIEntity.
        /// </summary>
        /// <returns>New business object</returns>
        protected override IActivitySlip GetNewBusinessObject()
        {
            // Every new slip starts with the list's CardId and SlipDate; set both before adding,
            // or the slip gets zero and a default date.
            IActivitySlip activitySlip = Context.CreateService<IActivitySlipService>().GetNewItem();

            activitySlip.ProviderCardId = CardId;
            activitySlip.Date = SlipDate;

            return activitySlip;
        }
    }
}
