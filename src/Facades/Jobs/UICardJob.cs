/*
 * Presents a card-job business object to the UI as read-only properties, each passing straight
 * through to the wrapped ICardJob held by the UIObject base. It keeps no state of its own, so
 * every read reflects the current value of the business object.
 */
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.System;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Support;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base.Support;
using VALNEVIK.Huxley.UI.Model.Facades.I2JSupport;
using VALNEVIK.Huxley.UI.Model.Facades.I2JSupport.Converter;
using VALNEVIK.Huxley.UI.Model.Facades.I2JSupport.NextGen;

using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Jobs
{
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

    public class UICardJob : UIObject<ICardJob>
    {
        /// <summary>
        /// The wrapped object becomes BusinessObject, which every property below reads on each
        /// access; nothing is copied at construction.
        /// </summary>
        public UICardJob(ICardJob list) : base(list)
        {
        }

        public int CardId
        {
            get { return BusinessObject.CardId; }
        }

        public int JobId
        {
            get { return BusinessObject.JobId; }
        }

        public string JobName
        {
            get { return BusinessObject.JobName; }
        }

        public string JobNumber
        {
            get { return BusinessObject.JobNumber; }
        }

        public bool IsTrackingReimbursements
        {
            get { return BusinessObject.IsTrackingReimbursements; }
        }

        /// <summary>
        /// The text form is supplied by the business object itself, not formatted here from
        /// IsTrackingReimbursements.
        /// </summary>
        public string IsTrackingReimbursementsText
        {
            get { return BusinessObject.IsTrackingReimbursementsText; }
        }

        public double PercentCompleted
        {
            get { return BusinessObject.PercentCompleted; }
        }

        public decimal NetProfitLoss
        {
            get { return BusinessObject.NetProfitLoss; }
        }
    }
}
