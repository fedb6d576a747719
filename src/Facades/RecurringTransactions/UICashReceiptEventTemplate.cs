/*
 * Facade for cash receipt templates. It keeps the base card behaviour, so setting CardId changes
 * only the business object's CardId and does not touch any address.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UICashReceiptEventTemplate
        : UIBaseTransferEventTemplate<ICashReceiptEventTemplate, ICashReceiptEventTemplateService> {
        public UICashReceiptEventTemplate() : base(null) {}

        public UICashReceiptEventTemplate(ICashReceiptEventTemplate template)
            : base(template) {}
    }
}
