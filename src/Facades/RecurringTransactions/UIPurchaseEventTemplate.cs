/*
 * Facade for purchase event templates. It uses the base card behaviour, so a CardId change only
 * updates the business object's CardId.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UIPurchaseEventTemplate
        : UIBaseTransferEventTemplate<IPurchaseEventTemplate, IPurchaseEventTemplateService> {
        public UIPurchaseEventTemplate() : base(null) {}

        public UIPurchaseEventTemplate(IPurchaseEventTemplate template)
            : base(template) {}
    }
}
