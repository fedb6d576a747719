/*
 * Wraps a batch payment projection for display in a checkable list. Most properties read straight
 * through to the wrapped projection. Checked and ReadOnly are held only on this wrapper, and
 * Status is turned into localised text on every read using the context's product profile.
 */
using System;
using VALNEVIK.Huxley.API.MSuper;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ARLive
{
    public class UIBatchPayment : UIObject<IBatchPaymentProjection>, IUICheckable
    {
        public UIBatchPayment(IBatchPaymentProjection businessObject)
            : base(businessObject)
        {
        }

        public bool Checked { get; set; }

        public bool ReadOnly { get; set; }

        public int BusinessEventId
        {
            get { return BusinessObject.BusinessEventId; }
        }

        public DateTime DateOccurred
        {
            get { return BusinessObject.DateOccurred; }
        }

        public string EventIdentifier
        {
            get { return BusinessObject.EventIdentifier; }
        }

        public int EmployeeCount
        {
            get { return BusinessObject.EmployeeCount; }
        }

        public string Memo
        {
            get { return BusinessObject.Memo; }
        }

        public decimal Amount
        {
            get { return BusinessObject.Amount; }
        }

        public string Status
        {
            // Localised on each get rather than cached, so a status stored through SetStatus is
            // shown on the next read.
            get { return BusinessObject.Status.GetLocalisedText(Context.ProductProfile); }
        }

        /// <summary>
        /// Writes the new status onto the wrapped projection; this method raises no property-change
        /// event itself.
        /// </summary>
        public void SetStatus(BatchPaymentStatus status)
        {
            BusinessObject.Status = status;
        }

        public string BatchPaymentId
        {
            get { return BusinessObject.BatchPaymentId; }
        }
    }
}
