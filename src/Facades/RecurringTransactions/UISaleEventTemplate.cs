/*
 * Facade for sale event templates whose card setter also fills in Address from the chosen card.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UISaleEventTemplate
        : UIBaseTransferEventTemplate<ISaleEventTemplate, ISaleEventTemplateService> {
        public UISaleEventTemplate() : base(null) {}

        public UISaleEventTemplate(ISaleEventTemplate template)
            : base(template) {}

        /// <summary>
        /// Stores the id through the base, then copies the card's address at index 2. When the id
        /// is null, Address is left as it was, unlike the cash payment template, which clears it.
        /// </summary>
        protected override void SetCardId(int? value)
        {
            base.SetCardId(value);
            if (((IBaseTransferEventTemplate) BusinessObject).CardId != null)
            {
                var uiObject = BuildUIObject<IIntCardService, ICard, UICard>(((IBaseTransferEventTemplate) BusinessObject).CardId);
                BusinessObject.Address = uiObject.GetCardFullAddressByIndex(2);
            }
        }
    }
}
