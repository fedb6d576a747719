// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.IAPI.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Finds the cards to write personalised letters to. Loading lists every active card;
    /// processing the container runs its criteria and leaves the cards found in it.
    /// </summary>
    public class CreatePersonalisedLettersAdvancedSearchContainerService : StandInService, ICreatePersonalisedLettersAdvancedSearchContainerService
    {
        public CreatePersonalisedLettersAdvancedSearchContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ICreatePersonalisedLettersAdvancedSearchContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new CreatePersonalisedLettersAdvancedSearchContainer();
            ProcessContainer(container);
            return CompositeBuilder.Build<ICreatePersonalisedLettersAdvancedSearchContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public bool ProcessContainer(ICreatePersonalisedLettersAdvancedSearchContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Enumerable.Empty<IValidationResult>();
            ProcessContainer(container);
            return true;
        }

        /// <summary>
        /// A card matches when it is active and meets every criterion given: its type, the card
        /// itself, the postcode of its first address, its latest contact before the date (or no
        /// contact at all), a recontact date on or before the date, and every identifier letter.
        /// </summary>
        public void ProcessContainer(ICreatePersonalisedLettersAdvancedSearchContainer container)
        {
            var logs = Data.List<IContactLog>(SetType.ContactLog);
            var tags = Data.List<ITag>(SetType.Tag).ToDictionary(t => t.Id, t => t.Name);
            var letters = (container.Identifiers ?? string.Empty).Where(char.IsLetter).Select(c => char.ToUpperInvariant(c).ToString()).ToList();

            var found = Data.List<ICard>(CardService.Cards).Where(card =>
            {
                var cardLogs = logs.Where(l => l.CardId == card.Id).ToList();
                return card.IsVisible
                    && (!container.CardType.HasValue || card.Type == container.CardType.Value)
                    && (!container.CardId.HasValue || card.Id == container.CardId.Value)
                    && (string.IsNullOrEmpty(container.Postcode) || (card.Addresses.TryGetValue(1, out var address) && string.Equals(address.PostalCode, container.Postcode, StringComparison.OrdinalIgnoreCase)))
                    && (!container.LastContactBefore.HasValue || cardLogs.All(l => l.ContactDate < container.LastContactBefore.Value))
                    && (!container.RecontactOnOrBefore.HasValue || cardLogs.Any(l => l.NextContactDate.HasValue && l.NextContactDate.Value <= container.RecontactOnOrBefore.Value))
                    && letters.All(letter => card.Tags.Any(t => tags.TryGetValue(t, out var name) && name == letter));
            });

            var cards = found.Select(card =>
            {
                var summary = Record.Project<IPersonalisedLettersCardSummary>(card);
                Record.Set(summary, nameof(IPersonalisedLettersCardSummary.Balance), CardBalances.CurrentBalance(Data, card));
                return summary;
            }).OrderBy(s => s.CardName).ToList();

            if (container is CreatePersonalisedLettersAdvancedSearchContainer search)
            {
                search.Cards = cards;
            }
        }
    }
}
