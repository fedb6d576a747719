// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Every stored card as a lookup row, by name, with its current balance.
    /// </summary>
    public class CardListContainerService : StandInService, ICardListContainerService
    {
        public CardListContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ICardListContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var cards = Data.List<ICard>(CardService.Cards)
                .Select(card => CardBalances.Lookup(Data, card))
                .OrderBy(card => card.CardName)
                .ToList();
            return CompositeBuilder.Build<ICardListContainer>(CompanyFile, objectSetVersions, new CardListContainer { Cards = cards }, false, out _);
        }

        /// <summary>
        /// The number of documents attached or linked to each card.
        /// </summary>
        public Dictionary<string, int> GetCount(List<string> cardUids)
        {
            return InTrayContainerService.CountDocuments(Data, "CardUID", cardUids);
        }
    }
}
