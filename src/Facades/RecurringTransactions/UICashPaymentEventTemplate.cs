/*
 * Facade for cash payment templates whose card setter also keeps the template's Address in step
 * with the chosen card.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UICashPaymentEventTemplate : UIBaseTransferEventTemplate<ICashPaymentEventTemplate, ICashPaymentEventTemplateService> {
        public UICashPaymentEventTemplate() : base(null) {}

        public UICashPaymentEventTemplate(ICashPaymentEventTemplate template)
            : base(template) {}
        
        /// <summary>
        /// Writes CardId through the IBaseTransferEventTemplate view, then builds the card facade
        /// for that id and copies its address at index 1. A null card sets Address to an empty
        /// string, so the previous card's address is not kept.
        /// </summary>
        protected override void SetCardId(int? value)
        {
            ((IBaseTransferEventTemplate) BusinessObject).CardId = value;
            if (((IBaseTransferEventTemplate) BusinessObject).CardId != null)
            {
                var uiObject = BuildUIObject<IIntCardService, ICard, UICard>(((IBaseTransferEventTemplate) BusinessObject).CardId);
                BusinessObject.Address = uiObject.GetCardFullAddressByIndex(1);
            }
            else
            {
                BusinessObject.Address = "";
            }
        }
    }

}
