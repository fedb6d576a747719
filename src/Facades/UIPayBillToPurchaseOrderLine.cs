/*
 * Bill payment line that pays a purchase order, loading its discount summary by PurchaseOrderId on
 * first use and caching it in Summary.
 */
using System.Linq;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context;

namespace VALNEVIK.Huxley.UI.Model.Facades
{
    public class UIPayBillToPurchaseOrderLine :
        UIPayBillEventLineBase,
        IUIEntity<IPayBillToPurchaseOrderLine>
    {
        public UIPayBillToPurchaseOrderLine(IPayBillToPurchaseOrderLine busObj) : base(busObj)
        {
        }

        public new IPayBillToPurchaseOrderLine BusinessObject
        {
            get { return base.BusinessObject as IPayBillToPurchaseOrderLine; }
        }

        public new void InjectBusinessObject(IPayBillToPurchaseOrderLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public int PurchaseOrderId
        {
            get { return BusinessObject.PurchaseOrderId; }
        }

        protected override IPurchaseDiscountSummary SummaryItem
        {
            get
            {
                if (Summary == null)
                {
                    // Checks for the concrete PayBillContext class, not the IPayBillContext
                    // interface that purchase event lines use; any other context goes straight to
                    // the service fallback.
                    var payBillContext = Context as PayBillContext;
                    if (payBillContext !=  null)
                    {
                        var container = payBillContext.GetContainerObject();
                        if (container != null)
                        {
                            var lineId = BusinessObject.PurchaseOrderId;
                            // Matches the container's purchase order discounts on PurchaseOrderId.
                            // With no match or no container the presentation service is asked, and
                            // a null result is retried on the next read.
                            Summary = container.PurchaseOrderDiscounts.FirstOrDefault(x => x.Id == lineId);
                        }
                    }

                    if (Summary == null)
                    {
                        Summary = PresentationService.GetPurchaseOrderDiscountById(BusinessObject.PurchaseOrderId);
                    }
                }

                return Summary;

            }
        }
    }
}
