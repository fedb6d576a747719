/*
 * Settle line for a purchase return applied against a purchase order. It matches the
 * purchase-event variant but looks up the summary by PurchaseOrderId through
 * GetPurchaseOrderDiscountById. It has no parameterless constructor, so it can only be built
 * around an existing business object.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using VALNEVIK.Huxley.API.Entities.Lines;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Presentation.API;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;

    public class UISettlePurchaseReturnToPurchaseOrderLine : UISettlePurchaseReturnEventLineBase, IUIEntity<ISettlePurchaseReturnToPurchaseOrderLine>
    {
        public UISettlePurchaseReturnToPurchaseOrderLine(ISettlePurchaseReturnToPurchaseOrderLine busObj) : base(busObj)
        {
        }

        ISettlePurchaseReturnToPurchaseOrderLine IUIObject<ISettlePurchaseReturnToPurchaseOrderLine>.BusinessObject
        {
            get { return BusinessObject as ISettlePurchaseReturnToPurchaseOrderLine; }
        }

        void IUIObject<ISettlePurchaseReturnToPurchaseOrderLine>.InjectBusinessObject(ISettlePurchaseReturnToPurchaseOrderLine businessObject)
        {
            this.InjectBusinessObject(businessObject);
        }

        protected override IPurchaseDiscountSummary SummaryItem
        {
            get
            {
                if (this.summary == null)
                {
                    // Fetched on first read only and cached in the inherited field; a cached
                    // summary is not refreshed if PurchaseOrderId changes.
                    this.summary = this.PresentationService.GetPurchaseOrderDiscountById(((ISettlePurchaseReturnToPurchaseOrderLine)BusinessObject).PurchaseOrderId);
                }

                return summary;
            }
        }
    }

}
