/*
 * Facade for purchase order templates. CardId is read from and written directly to the business
 * object, with no address lookup or other side effect when it changes.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPurchaseOrderTemplate : UITemplate<IPurchaseOrderTemplate, IPurchaseOrderTemplateService>
    {
        public UIPurchaseOrderTemplate()
            : base(null)
        { }

        public UIPurchaseOrderTemplate(IPurchaseOrderTemplate template)
            : base(template)
        { }

        protected override int? GetCardId()
        {
            return BusinessObject.CardId;
        }

        protected override void SetCardId(int? value)
        {
            BusinessObject.CardId = value;
        }
    }
}
