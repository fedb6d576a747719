/*
 * Facade for sale quote templates. CardId is mapped straight to the business object, and setting
 * it also refreshes Address.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UISaleQuoteTemplate : UITemplate<ISaleQuoteTemplate, ISaleQuoteTemplateService>
    {
        public UISaleQuoteTemplate()
            : base(null)
        { }

        public UISaleQuoteTemplate(ISaleQuoteTemplate template)
            : base(template)
        { }

        protected override int? GetCardId()
        {
            return BusinessObject.CardId;
        }

        /// <summary>
        /// After storing the id, it builds the card facade for that id and copies its address at
        /// index 2. A null id stores null and leaves the existing Address unchanged.
        /// </summary>
        protected override void SetCardId(int? value)
        {
            BusinessObject.CardId = value;
            if (BusinessObject.CardId != null)
            {
                var uiObject = BuildUIObject<IIntCardService, ICard, UICard>(BusinessObject.CardId);
                BusinessObject.Address = uiObject.GetCardFullAddressByIndex(2);
            }
        }
    }
}
