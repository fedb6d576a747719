/*
 * Thin facade over a cash payment line template. It only passes the business object to UIEntity.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UICashPaymentEventLineTemplateBase
        : UIEntity<ICashPaymentEventLineTemplateBase> {
        public UICashPaymentEventLineTemplateBase(ICashPaymentEventLineTemplateBase lineTemplate)
            : base(lineTemplate) {}
    }
}
