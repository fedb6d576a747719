using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Writes card addresses as the text shown on documents.
    /// </summary>
    public static class AddressFormatter
    {
        /// <summary>
        /// The card's name followed, on the next line, by its address at <paramref name="index"/>.
        /// A card without that address gives only its name; an unknown card gives an empty string.
        /// </summary>
        public static string GetCardFullAddressByIndex(IUIContext context, int cardId, int index)
        {
            var card = context.CreateService<IIntCardService>(false).GetItemById(cardId);
            if (card == null)
            {
                return string.Empty;
            }

            var name = GetCardName(card);
            IAddress address;
            if (card.Addresses == null || !card.Addresses.TryGetValue(index, out address))
            {
                return name;
            }

            return name + Environment.NewLine + ConvertIAddressToString(address);
        }

        /// <summary>
        /// The street, then city, state and postcode on one line, then the country; empty parts
        /// are left out.
        /// </summary>
        public static string ConvertIAddressToString(IAddress address)
        {
            if (address == null)
            {
                return string.Empty;
            }

            var lines = new List<string>
            {
                address.Street,
                JoinNonEmpty(" ", address.City, address.State, address.PostalCode),
                address.Country
            };

            return JoinNonEmpty(Environment.NewLine, lines.ToArray());
        }

        // Individuals are written given name first, as on a payee line.
        private static string GetCardName(ICard card)
        {
            if (card.IsIndividual && !string.IsNullOrEmpty(card.Name2))
            {
                return card.Name2 + " " + card.Name;
            }

            return card.Name ?? string.Empty;
        }

        private static string JoinNonEmpty(string separator, params string[] parts)
        {
            return string.Join(separator, parts.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()));
        }
    }
}
