/*
 * Read-only UI view of a category lookup, exposing its id, identifier, name and active flag, and
 * able to load the full category entity on demand.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Category
{
    
    public class UICategoryLookup : UIObject<ICategoryLookup>, IDomainObjectLookup
    {
        public UICategoryLookup(ICategoryLookup cat)
            : base(cat)
        {
        }

        public IUIEntity GetUIEntityFromLookup()
        {
            // The full UICategory is built through the category service from the lookup's Id on
            // the first call and cached in domainObject, so later calls return the same instance.
            if (domainObject == null)
                domainObject =
                    BuildUIObject<IIntCategoryService, ICategory, UICategory>(BusinessObject.Id);
            return domainObject;
        }

        UICategory domainObject;

        public int Id { get { return BusinessObject.Id; } }

        public override int? GetIdentity()
        {
            return Id;
        }
        
        /// <summary>
        /// Returns the same value as Identifier.
        /// </summary>
        public string CategoryNumber
        {
            get { return BusinessObject.Identifier; }
            
        }
        public string Identifier { get { return BusinessObject.Identifier; } }

        public string Name
        {
            get { return BusinessObject.Name; }
        }


        public bool IsActive
        {
            get { return BusinessObject.IsActive; }
            
        }

    }
}
