/*
 * Wraps a category business object for the UI, passing reads and writes straight through to it,
 * with the UI names CategoryDescription, CategoryNumber and IsInActive tied to business property
 * names by mapping attributes.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Category
{
    
    public class UICategory : UIEntity<ICategory>
    {
        public UICategory(ICategory category)
            : base(category)
        {
        }
        public string Name
        {
            get { return BusinessObject.Name; }
            set { BusinessObject.Name = value; }
        }

        [BusinessEntityPropertyMapping("Description")]
        public string CategoryDescription
        {
            get { return BusinessObject.Description; }
            set
            {
                // Setting the same description again returns before the write, so no change
                // notification is raised for it.
                if (BusinessObject.Description == value)
                    return;
                BusinessObject.Description = value;
                InvokeUIPropertyChanged("CategoryDescription");
            }
        }

        [BusinessEntityPropertyMapping("Identifier")]
        public string CategoryNumber
        {
            get { return BusinessObject.Identifier; }
            // Surrounding whitespace is trimmed before storing, so " C01 " is kept as "C01"; a
            // null value throws from Trim.
            set { BusinessObject.Identifier = value.Trim(); }
        }

        public bool IsActive
        {
            get { return BusinessObject.IsActive; }
            set { BusinessObject.IsActive = value; }
        }

        /// <summary>
        /// Inverse view of IsActive mapped to the same business property; setting it true stores
        /// IsActive false.
        /// </summary>
        [BusinessEntityPropertyMapping("IsActive")]
        public bool IsInActive
        {
            get { return !IsActive; }
            set { IsActive = !value; }
        }
    }
}
