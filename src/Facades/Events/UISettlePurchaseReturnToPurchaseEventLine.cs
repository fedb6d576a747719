/*
 * Settle line for a purchase return applied against a purchase invoice event; it reuses the base
 * class's figures and only supplies the purchase summary. The summary is fetched from the
 * purchases presentation service by the line's PurchaseEventId on first read. It is kept in the
 * inherited summary field, so later reads make no service call.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using VALNEVIK.Huxley.API.Entities.Lines;
    using VALNEVIK.Huxley.API.Services.Accounting;
    using VALNEVIK.Huxley.API.Services.Contacts;
    using VALNEVIK.Huxley.Presentation.API;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;

    public class UISettlePurchaseReturnToPurchaseEventLine : UISettlePurchaseReturnEventLineBase, IUIEntity<ISettlePurchaseReturnToPurchaseEventLine>
    {
        public UISettlePurchaseReturnToPurchaseEventLine()
        {
            
        }

        ISettlePurchaseReturnToPurchaseEventLine IUIObject<ISettlePurchaseReturnToPurchaseEventLine>.BusinessObject
        {
            // The as cast gives null when the wrapped object is another line type.
            get { return BusinessObject as ISettlePurchaseReturnToPurchaseEventLine; }
        }

        void IUIObject<ISettlePurchaseReturnToPurchaseEventLine>.InjectBusinessObject(ISettlePurchaseReturnToPurchaseEventLine businessObject)
        {
            this.InjectBusinessObject(businessObject);
        }

        public UISettlePurchaseReturnToPurchaseEventLine(ISettlePurchaseReturnToPurchaseEventLine busObj):base(busObj)
        {

        }

        protected override IPurchaseDiscountSummary SummaryItem
        {
            get
            {
                if (this.summary == null)
                {
                    // The direct cast throws InvalidCastException if the business object is not a
                    // purchase-event line.
                    this.summary = this.PresentationService.GetPurchaseEventDiscountById(((ISettlePurchaseReturnToPurchaseEventLine)BusinessObject).PurchaseEventId);
                }

                return summary;
            }
        }
    }
}
