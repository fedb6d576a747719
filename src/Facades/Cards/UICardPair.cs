/*
 * Links a primary and a secondary card by storing their ids on the business object. On first read,
 * the UICard wrappers are loaded through the card service. The setters keep the cached wrapper and
 * the stored id in step, and an id of 0 stands for no card.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Mapping.Application.Cards;
using VALNEVIK.Huxley.UI.Resources;
using Huxley.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UICardPair : UIObject<ICardPair>
    {

        /// <summary>
        /// Cached card wrappers; null means not loaded yet or cleared.
        /// </summary>
        UICard _primaryCard;
        UICard _secondaryCard;

        public UICardPair(ICardPair CardPair)
            : base(CardPair)
        {

        }

        [BusinessEntityPropertyMapping("PrimaryCardId")]
        public UICard PrimaryCard
        {
            get
            {
                // An id of 0 means no card, so nothing is loaded. If the build returns null, the
                // field stays null and the next read tries again.
                if (_primaryCard == null && BusinessObject.PrimaryCardId != 0)
                {
                    _primaryCard = BuildUIObject<ICardService, ICard, UICard>((int?)BusinessObject.PrimaryCardId);
                }
                return _primaryCard;
            }
            set
            {
                // The cache is set with the id, so the next get returns this same wrapper without
                // reloading. Assigning null stores id 0.
                _primaryCard = value;
                if (value != null)
                {
                    BusinessObject.PrimaryCardId = value.Id;
                }
                else
                {
                    BusinessObject.PrimaryCardId = 0;
                }
            }
        }

        [BusinessEntityPropertyMapping("SecondaryCardId")]
        public UICard SecondaryCard
        {
            get
            {
                if (_secondaryCard == null && BusinessObject.SecondaryCardId != 0)
                {
                    _secondaryCard = BuildUIObject<ICardService, ICard, UICard>((int?)BusinessObject.SecondaryCardId);
                }
                return _secondaryCard;
            }
            set
            {
                // Mirrors PrimaryCard: the cache and the id change together, and null maps to id
                // 0.
                _secondaryCard = value;
                if (value != null)
                {
                    BusinessObject.SecondaryCardId = value.Id;
                }
                else
                {
                    BusinessObject.SecondaryCardId = 0;
                }
            }
        }
    }
}
