// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The computed members of card and contact records.
    /// </summary>
    public static class CardDefinitions
    {
        public static void Register()
        {
            // A payment method summary carries the method's type as a number.
            Record.Define<IPaymentMethodSummary>(nameof(IPaymentMethodSummary.PaymentMethodType), (summary, arguments) => (int)Record.Get<PaymentType>(summary, nameof(IPaymentMethod.Type)));

            // A card is listed under "Name, Name2" for an individual and its company name otherwise.
            Record.Define<ICardLookup>(nameof(ICardLookup.CardName), (card, arguments) => CardName(card.IsIndividual, card.Name, card.Name2, card.CompanyName));
            Record.Define<IPersonalisedLettersCardSummary>(nameof(IPersonalisedLettersCardSummary.CardName), (card, arguments) =>
                CardName(Record.Get<bool>(card, nameof(ICard.IsIndividual)), Record.Get<string>(card, nameof(ICard.Name)), Record.Get<string>(card, nameof(ICard.Name2)), Record.Get<string>(card, nameof(ICard.CompanyName))));
        }

        public static string CardName(bool isIndividual, string name, string name2, string companyName)
        {
            if (isIndividual)
            {
                return string.IsNullOrEmpty(name2) ? name : name + ", " + name2;
            }
            return companyName;
        }
    }
}
