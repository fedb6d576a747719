/*
 * Facade for purchase quote templates. CardId is read from and written directly to the business
 * object, with no address lookup or other side effect when it changes.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPurchaseQuoteTemplate : UITemplate<IPurchaseQuoteTemplate, IPurchaseQuoteTemplateService>
    {
        public UIPurchaseQuoteTemplate()
            : base(null)
        { }

        public UIPurchaseQuoteTemplate(IPurchaseQuoteTemplate template)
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
