/*
 * Thin facade over a sale order line template. It only passes the business object to UIEntity.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UISaleOrderLineTemplateBase
        : UIEntity<ISaleOrderLineTemplateBase> {
        public UISaleOrderLineTemplateBase(ISaleOrderLineTemplateBase lineTemplate)
            : base(lineTemplate) {}
    }
}
