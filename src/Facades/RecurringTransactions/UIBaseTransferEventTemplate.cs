/*
 * Shared facade for templates that carry a card on an event template. The inherited CardId is read
 * from and written straight to the wrapped business object. Subclasses override SetCardId to add
 * side effects such as address updates.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UIBaseTransferEventTemplate<TITemplate, TITemplateService>
        : UITemplate<TITemplate, TITemplateService>
        where TITemplate : class, IBaseTransferEventTemplate
        where TITemplateService : class, IBusinessObjectService<TITemplate> {
        protected UIBaseTransferEventTemplate(TITemplate template)
            : base(template) {}

        protected override int? GetCardId() {
            return BusinessObject.CardId;
        }

        protected override void SetCardId(int? value) {
            BusinessObject.CardId = value;
        }
    }
}
