/*
 * Bill payment line that pays a purchase event; it narrows the business object to the purchase
 * event line type and loads its discount summary on first use.
 */
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades
{
    public class UIPayBillToPurchaseEventLine :
        UIPayBillEventLineBase,
        IUIEntity<IPayBillToPurchaseEventLine>
    {
        public UIPayBillToPurchaseEventLine(IPayBillToPurchaseEventLine busObj) : base(busObj)
        {
        }

        public new IPayBillToPurchaseEventLine BusinessObject
        {
            // Returns null if the underlying business object is not an
            // IPayBillToPurchaseEventLine.
            get { return base.BusinessObject as IPayBillToPurchaseEventLine; }
        }

        public new void InjectBusinessObject(IPayBillToPurchaseEventLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public bool IsFinanceCharge
        {
            get { return SummaryItem.IsFinanceCharge; }
        }

        public int PurchaseEventId
        {
            get { return BusinessObject.PurchaseEventId; }
        }

        protected override IPurchaseDiscountSummary SummaryItem
        {
            get
            {
                // Looks first in the pay bill container's purchase event discounts, matching on
                // PurchaseEventId. The presentation service is asked only when the context is not
                // a pay bill context, there is no container, or no entry matches. A null result is
                // not cached, so the lookup repeats on the next read.
                if (Summary == null)
                {
                    var payBillContext = Context as IPayBillContext;
                    if (payBillContext != null)
                    {
                        var container = payBillContext.GetContainerObject();
                        if (container != null)
                        {

                            var lineId = BusinessObject.PurchaseEventId;
                            Summary = container.PurchaseEventDiscounts.FirstOrDefault(x => x.Id == lineId);
                        }
                    }

                    if (Summary == null)
                    {
                        Summary = PresentationService.GetPurchaseEventDiscountById(BusinessObject.PurchaseEventId);
                    }
                }

                return Summary;

            }
        }
    }
}
