// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Combines a secondary card into a primary one of the same type: the secondary card's
    /// contact log entries, identifiers and transactions move to the primary card and the
    /// secondary card is removed.
    /// </summary>
    public class CombinedCardsContainerService : StandInService, ICombinedCardsContainerService
    {
        public CombinedCardsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ICombinedCardsContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<ICombinedCardsContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<ICombinedCardsContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return CompositeBuilder.Build<ICombinedCardsContainer>(CompanyFile, objectSetVersions, new CombinedCardsContainer { CardPair = Record.Create<ICardPair>() }, false, out _);
        }

        public bool ProcessContainer(ICombinedCardsContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var pair = container.CardPair;
            var primary = Data.Get<ICard>(CardService.Cards, pair.PrimaryCardId);
            var secondary = Data.Get<ICard>(CardService.Cards, pair.SecondaryCardId);
            var results = new List<IValidationResult>();
            if (primary == null)
            {
                results.Add(ValidationFinding.Error(pair, nameof(ICardPair.PrimaryCardId), RuleCode.Required));
            }
            if (secondary == null)
            {
                results.Add(ValidationFinding.Error(pair, nameof(ICardPair.SecondaryCardId), RuleCode.Required));
            }
            else if (primary != null && (primary.Id == secondary.Id || primary.Type != secondary.Type))
            {
                results.Add(ValidationFinding.Error(pair, nameof(ICardPair.SecondaryCardId), RuleCode.CardsNotCombinable));
            }
            warnings = results;
            if (results.Any())
            {
                return false;
            }

            foreach (var log in Data.List<IContactLog>(SetType.ContactLog).Where(l => l.CardId == secondary.Id))
            {
                log.CardId = primary.Id;
                Data.Save(SetType.ContactLog, log);
            }
            foreach (var setType in new[] { SetType.InvoiceItem, SetType.PurchaseEvent })
            {
                foreach (var transaction in Data.List<object>(setType).Where(r => Record.Get<int>(r, "CardId") == secondary.Id))
                {
                    Record.Set(transaction, "CardId", primary.Id);
                    Data.Save(setType, transaction);
                }
            }
            foreach (var tag in secondary.Tags.Where(t => !primary.Tags.Contains(t)))
            {
                primary.Tags.Add(tag);
            }
            Data.Save(CardService.Cards, primary);
            Data.Delete(CardService.Cards, secondary.Id);
            return true;
        }

        /// <summary>
        /// Combines when nothing breaks a rule.
        /// </summary>
        public void ProcessContainer(ICombinedCardsContainer container)
        {
            ProcessContainer(container, out _);
        }
    }
}
