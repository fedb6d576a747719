/*
 * Thin facade over a purchase event line template. It only passes the business object to UIEntity.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UIPurchaseEventLineTemplateBase
        : UIEntity<IPurchaseEventLineTemplateBase> {
        public UIPurchaseEventLineTemplateBase(IPurchaseEventLineTemplateBase lineTemplate)
            : base(lineTemplate) {}
    }
}
