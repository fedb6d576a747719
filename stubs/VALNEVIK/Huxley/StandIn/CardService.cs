// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stored cards, new parts of a card, and the card rules for the facades that validate
    /// cards. Cards are kept in the card lookup set.
    /// </summary>
    public class CardService : StandInService, ICardService, IIntCardService, IValidator
    {
        public const SetType Cards = SetType.CardItemWithPriceLevels;

        public CardService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICard GetItemById(int id)
        {
            return Data.Get<ICard>(Cards, id);
        }

        public ICardCustomFieldValue GetNewCardCustomFieldValue()
        {
            return Record.Create<ICardCustomFieldValue>();
        }

        /// <summary>
        /// The stand-in keeps no card images.
        /// </summary>
        public ICardImage GetCardImage(int cardId)
        {
            return null;
        }

        public ICardImage GetNewCardImage(int cardId)
        {
            return Record.Create<ICardImage>(new Dictionary<string, object> { { nameof(ICardImage.CardId), cardId } });
        }

        public IEmployeePayAllocation GetNewEmployeePayAllocation()
        {
            return Record.Create<IEmployeePayAllocation>(new Dictionary<string, object> { { nameof(IEmployeePayAllocation.BankingDetails), Record.Create<IBankingDetails>() } });
        }

        public IAddress GetNewAddress()
        {
            return Record.Create<IAddress>();
        }

        public IEnumerable<IValidationResult> Validate(object entity)
        {
            return entity is ICard card ? CardRules.Validate(card) : Enumerable.Empty<IValidationResult>();
        }

        public IEnumerable<IValidationResult> Validate(object entity, IEnumerable<string> propertyNames)
        {
            return CardRules.Only(Validate(entity), propertyNames);
        }

        public IEnumerable<IBusinessRuleDescriptor> GetValidationRules(Type entityType)
        {
            return Enumerable.Empty<IBusinessRuleDescriptor>();
        }

        /// <summary>
        /// A new card of the type, visible, with its own uid and the parts its type carries.
        /// Personal cards are of the Bank type.
        /// </summary>
        public static ICard NewCard(CardType cardType)
        {
            ICard card;
            switch (cardType)
            {
                case CardType.Customer:
                    card = Record.Create<ICustomer>(new Dictionary<string, object>
                    {
                        { nameof(ICustomer.SellingDetails), Record.Create<ICustomerSellingDetails>(new Dictionary<string, object>
                            {
                                { nameof(ICustomerSellingDetails.ABN), Record.Create<IABN>() },
                                { nameof(ICustomerSellingDetails.BillingRate), Record.Create<IMutableAmount>() },
                                { nameof(ICustomerSellingDetails.CreditLimit), Record.Create<IMutableAmount>() },
                                { nameof(ICustomerSellingDetails.CreditTerms), Record.Create<ITerm>() },
                            }) },
                        { nameof(ICustomer.PaymentDetails), Record.Create<IPaymentDetails>() },
                    });
                    break;
                case CardType.Supplier:
                    card = Record.Create<ISupplier>(new Dictionary<string, object>
                    {
                        { nameof(ISupplier.BuyingDetails), Record.Create<ISupplierBuyingDetails>(new Dictionary<string, object>
                            {
                                { nameof(ISupplierBuyingDetails.ABN), Record.Create<IABN>() },
                                { nameof(ISupplierBuyingDetails.BillingRate), Record.Create<IMutableAmount>() },
                                { nameof(ISupplierBuyingDetails.CostPerHour), Record.Create<IMutableAmount>() },
                                { nameof(ISupplierBuyingDetails.CreditLimit), Record.Create<IMutableAmount>() },
                                { nameof(ISupplierBuyingDetails.CreditTerms), Record.Create<ITerm>() },
                            }) },
                        { nameof(ISupplier.PaymentDetails), Record.Create<ISupplierPaymentDetails>(new Dictionary<string, object>
                            {
                                { nameof(ISupplierPaymentDetails.BankDetails), Record.Create<IBankingDetails>() },
                            }) },
                        { nameof(ISupplier.RefundDetails), Record.Create<IPaymentDetails>() },
                    });
                    break;
                case CardType.Employee:
                    card = Record.Create<IEmployee>();
                    break;
                default:
                    card = Record.Create<IPersonal>();
                    break;
            }
            Record.Set(card, nameof(ICard.Type), cardType);
            Record.Set(card, nameof(ICard.UID), (Guid?)Guid.NewGuid());
            Record.Set(card, nameof(ICard.Addresses), new Dictionary<int, IAddress>());
            card.IsVisible = true;
            return card;
        }
    }
}
