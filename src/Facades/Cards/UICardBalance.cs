namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    using System.Diagnostics.CodeAnalysis;
    using API.Base;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Services.Entities;
    using Base;
    using Framework.Utilities;
    using Presentation.API.PresentationEntities;
    using Resources;
    using Utilities;

    /// <summary>
    /// Card, name and balance data
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Backward")]
    public class UICardBalance : UIObject<ICardLookup>, IDomainObjectLookup
    {
        /// <summary>
        /// Stays null until GetUIEntityFromLookup is first called.
        /// </summary>
        private UICard domainObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="UICardBalance"/> class.
        /// </summary>
        /// <param name="obj">The obj.</param>
        public UICardBalance(ICardLookup obj) : base(obj)
        {
        }

        /// <summary>
        /// Gets the identity of the card
        /// </summary>
        /// <value>
        /// The card ID.
        /// </value>
        public string CardID
        {
            // An empty or null identifier is shown as the default card ID text, while Identifier
            // below still returns the raw value.
            get { return string.IsNullOrEmpty(BusinessObject.Identifier) ? Languages.DEFAULT_CARD_ID : BusinessObject.Identifier; }
        }

        /// <summary>
        /// Gets the name of the card.
        /// </summary>
        public string CardName
        {
            // The full name is built by the formatting utility from the whole lookup, unlike Name,
            // Name2 and CompanyName, which return single fields.
            get { return FormattingUtility.GetFullCardName(BusinessObject); }
        }

        /// <summary>
        /// Gets the type text.
        /// </summary>
        public string TypeText
        {
            // Localised against the current product profile, so the same card type can read
            // differently between products.
            get { return BusinessObject.Type.GetLocalisedText(Context.ProductProfile); }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        public int Id
        {
            get { return BusinessObject.Id; }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public CardType Type
        {
            get { return BusinessObject.Type; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get { return BusinessObject.Name; }
        }

        /// <summary>
        /// Gets the name2.
        /// </summary>
        public string Name2
        {
            get { return BusinessObject.Name2; }
        }

        /// <summary>
        /// Gets the name of the company.
        /// </summary>
        public string CompanyName
        {
            get { return BusinessObject.CompanyName; }
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public string Identifier
        {
            get { return BusinessObject.Identifier; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is visible.
        /// </summary>
        public bool IsVisible
        {
            get { return BusinessObject.IsVisible; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is individual.
        /// </summary>
        public bool IsIndividual
        {
            get { return BusinessObject.IsIndividual; }
        }

        /// <summary>
        /// Gets the Balance.
        /// </summary>
        public decimal CurrentBalance
        {
            // Unlike the letters summary, this balance is returned for every card type, suppliers
            // included.
            get { return BusinessObject.CurrentBalance; }
        }

        /// <summary>
        /// Gets the identity.
        /// </summary>
        /// <returns></returns>
        public override int? GetIdentity()
        {
            // The card Id is used as the identity, so two lookups for the same card have the same
            // identity.
            return Id;
        }

        /// <summary>
        /// Gets the UI entity from lookup.
        /// </summary>
        /// <returns></returns>
        public IUIEntity GetUIEntityFromLookup()
        {
            // The full card is built on first request from the card service and cached, so later
            // calls return the same instance without another load.
            if (domainObject == null) domainObject = this.BuildUIObject<ICardService, ICard, UICard>(BusinessObject.Id);
            return domainObject;
        }
    }
}
