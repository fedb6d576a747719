/*
 * Typed list of UIPriceLevel wrappers over IPriceLevel entities; it starts empty or is filled from
 * a sequence of price levels by UIEntityList.
 */
using System.Collections.Generic;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UIPriceLevelList : UIEntityList<UIPriceLevel, IPriceLevel>
    {
        public UIPriceLevelList()
        {
        }

        public UIPriceLevelList(IEnumerable<IPriceLevel> priceLevelList)
            : base(priceLevelList)
        {
        }
    }
}
