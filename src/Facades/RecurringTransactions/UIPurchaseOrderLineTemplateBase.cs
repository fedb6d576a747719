/*
 * Thin facade over a purchase order line template. It only passes the business object to UIEntity.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UIPurchaseOrderLineTemplateBase : UIEntity<IPurchaseOrderLineTemplateBase> {
        public UIPurchaseOrderLineTemplateBase(IPurchaseOrderLineTemplateBase lineTemplate)
            : base(lineTemplate) {}
    }
}
