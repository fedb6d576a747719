/*
 * Wraps an ICustomField for the UI, passing name and index through to the entity and exposing the
 * field type read-only. FormattedName is a second view of the same Name value with a trailing
 * colon, suited to a label.
 */
using System.Text;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.CustomLists
{
    /// <summary>
    /// Summary description for UICustomField.
    /// </summary>
    public class UICustomField : UIEntity<ICustomField>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UICustomField"/> class.
        /// </summary>
        /// <param name="customField">The customField.</param>
        public UICustomField(ICustomField customField)
            : base(customField)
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
            get { return BusinessObject.Name; }
            set { BusinessObject.Name = value; }
        }

        /// <summary>
        /// Mapped to Name like the Name property, so both bind to the same entity value.
        /// </summary>
        [BusinessEntityPropertyMapping("Name")]
        public string FormattedName
        {
            get
            {
                if (BusinessObject != null)
                {
                    // Example: a field named Colour reads as Colour:; with no business object the
                    // result is an empty string rather than a null reference.
                    StringBuilder label = new StringBuilder(BusinessObject.Name);
                    label.Append(":");
                    return label.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            // Stores the value as given without removing a colon, so writing Colour: makes the
            // getter return Colour::.
            set { BusinessObject.Name = value; }
        }

        /// <summary>
        /// Gets Type.
        /// </summary>
        public CustomFieldType Type
        {
            get { return BusinessObject.Type; }
        }

        /// <summary>
        /// Gets or sets Index.
        /// </summary>
        [BusinessEntityPropertyMapping("FieldIndex")]
        public int FieldIndex
        {
            get { return BusinessObject.FieldIndex; }
            set { BusinessObject.FieldIndex = value; }
        }

        #endregion
    }
}
