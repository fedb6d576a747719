/*
 * Read-only UI wrapper over a category summary: every property reads straight from the summary
 * object, and GetIdentity reports its Id.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Category
{
    
    public class UICategorySummary : UIObject<ICategorySummary>
    {
        public UICategorySummary(ICategorySummary cat)
            : base(cat)
        {
        }

        public int Id { get { return BusinessObject.Id; } }


        /// <summary>
        /// Same value as Identifier, under the name used elsewhere in the category facades.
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

        public override int? GetIdentity()
        {
            return Id;
        }
    }
}
