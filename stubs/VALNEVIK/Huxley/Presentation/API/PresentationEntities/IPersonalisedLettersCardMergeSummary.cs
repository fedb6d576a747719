// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// A card as a personalised letter merges it: the company's details, the card's addresses and
    /// contacts, and what the card owes.
    /// </summary>
    public interface IPersonalisedLettersCardMergeSummary
    {
        string Address1 { get; }

        string Address2 { get; }

        string Address3 { get; }

        string Address4 { get; }

        string Address5 { get; }

        decimal Balance { get; }

        string CardIdentifier { get; }

        string CardName { get; }

        string City1 { get; }

        string City2 { get; }

        string Company { get; }

        string CompanyABN { get; }

        string CompanyAdd1 { get; }

        string CompanyAdd2 { get; }

        string CompanyAdd3 { get; }

        string CompanyAdd4 { get; }

        string CompanyId { get; }

        string CompanyPhone { get; }

        string Contact { get; }

        string Fax { get; }

        int Id { get; }

        decimal Overdue { get; }

        string Phone1 { get; }

        string Phone2 { get; }

        string Post1 { get; }

        string Post2 { get; }

        string Salutation { get; }

        string ShippingAddress1 { get; }

        string ShippingAddress2 { get; }

        string ShippingAddress3 { get; }

        string ShippingAddress4 { get; }

        string ShippingAddress5 { get; }

        string State1 { get; }

        string State2 { get; }

        string TaxFileNumber { get; }

        CardType Type { get; }
    }
}
