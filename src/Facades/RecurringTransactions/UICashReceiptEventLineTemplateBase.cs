/*
 * Thin facade over a cash receipt line template. It only passes the business object to UIEntity.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UICashReceiptEventLineTemplateBase
        : UIEntity<ICashReceiptEventLineTemplateBase> {
        public UICashReceiptEventLineTemplateBase(ICashReceiptEventLineTemplateBase lineTemplate)
            : base(lineTemplate) {}
    }
}
