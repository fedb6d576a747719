/*
 * Collection of UICard facades built from ICard business objects, or started empty.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UICardList : UIEntityList<UICard, ICard>
    {
        public UICardList() { }

        public UICardList(IEnumerable<ICard> cardList) : base(cardList) { }
    }
}
