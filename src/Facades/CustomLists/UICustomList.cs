/*
 * Wraps an ICustomList for the UI: Name and FormattedName both map to the entity's Name, Type and
 * ListIndex are read-only, and ToString returns the name so a list control can show it as text.
 */
using System.Text;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.CustomLists
{
    /// <summary>
    /// Summary description for UICustomList.
    /// </summary>
    public class UICustomList : UIEntity<ICustomList>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UICustomList"/> class.
        /// </summary>
        /// <param name="customList">The customList.</param>
        public UICustomList(ICustomList customList)
            : base(customList)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets Name.
        /// </summary>
        [BusinessEntityPropertyMapping("Name")]
        public string Name
        {
            get 
            {
                // Returns an empty string when no business object is wrapped, so ToString and
                // bindings get text instead of an exception; the setter has no such check.
                if (BusinessObject != null)
                {
                    return BusinessObject.Name;
                }
                else
                {
                    return string.Empty;
                }
            }
            set { BusinessObject.Name = value; }
        }

        [BusinessEntityPropertyMapping("Name")]
        public string FormattedName
        {
            get
            {
                if (BusinessObject != null)
                {
                    // Example: a list named Region reads as Region:.
                    StringBuilder label = new StringBuilder(BusinessObject.Name);
                    label.Append(":");
                    return label.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            // Writes straight to Name without stripping the colon the getter adds.
            set { BusinessObject.Name = value; }
        }

        /// <summary>
        /// Gets Type.
        /// </summary>
        public CustomListType Type
        {
            get { return BusinessObject.Type; }
        }

        /// <summary>
        /// Gets ListIndex.
        /// </summary>
        public int ListIndex
        {
            get { return BusinessObject.ListIndex; }
        }

        #endregion

        public override string ToString()
        {
            // Goes through Name, so it inherits the empty-string result for a missing business
            // object.
            return this.Name;
        }
    }
}
