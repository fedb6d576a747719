/*
 * Thin facade over a sale event line template. It only passes the business object to UIEntity.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UISaleEventLineTemplateBase
        : UIEntity<ISaleEventLineTemplateBase> {
        public UISaleEventLineTemplateBase(ISaleEventLineTemplateBase lineTemplate)
            : base(lineTemplate) {}
    }
}
