using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    /// <summary>
    /// Lookup entry for a card; the full UICard is loaded by Id on request.
    /// </summary>
    public class UICardLookup : UIObject<ICardLookup>, IDomainObjectLookup
    {
        private UICard domainObject;

        public UICardLookup(ICardLookup card)
            : base(card)
        {
        }

        public int Id => BusinessObject.Id;

        public string CardName => BusinessObject.CardName;

        public string Identifier => BusinessObject.Identifier;

        public CardType Type => BusinessObject.Type;

        public decimal CurrentBalance => BusinessObject.CurrentBalance;

        public override int? GetIdentity()
        {
            return Id;
        }

        /// <summary>
        /// Loads the full card by Id on first call and returns the same instance afterwards.
        /// </summary>
        public IUIEntity GetUIEntityFromLookup()
        {
            if (domainObject == null)
            {
                domainObject = BuildUIObject<ICardService, ICard, UICard>(Id);
            }

            return domainObject;
        }
    }
}
