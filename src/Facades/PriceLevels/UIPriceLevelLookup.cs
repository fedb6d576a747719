/*
 * A lightweight price level lookup entry exposing name, system flag, index and id, which can build
 * the full price level facade when needed.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Facades.PriceLevels
{
    public class UIPriceLevelLookup : UIObject<IPriceLevelLookup>, IDomainObjectLookup
    {
        /// <summary>
        /// Caches the full price level built by GetUIEntityFromLookup, so the build runs at most
        /// once per lookup while it succeeds.
        /// </summary>
        UIPriceLevel domainObject;

        public UIPriceLevelLookup(IPriceLevelLookup obj)
            : base(obj)
        { }

        public string Name
        {
            get { return BusinessObject.Name; }
        }

        public bool IsSystem
        {
            get { return BusinessObject.IsSystem; }
        }
        
        public int Index
        {
            get { return BusinessObject.Index; }
        }

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        /// <summary>
        /// Always returns the record's id, never null.
        /// </summary>
        public override int? GetIdentity()
        {
            return Id;
        }

        /// <summary>
        /// Builds the full price level from the record's id through the price level service on the
        /// first call, then returns the cached facade on later calls. A null result is not cached,
        /// so the build runs again on the next call.
        /// </summary>
        public IUIEntity GetUIEntityFromLookup()
        {
            if (domainObject == null)
            {
                domainObject = BuildUIObject<VALNEVIK.Huxley.API.Services.Entities.IIntPriceLevelService, VALNEVIK.Huxley.API.Entities.IPriceLevel, UIPriceLevel>(this.BusinessObject.Id);
            }
            return domainObject;
        }
    }
}
