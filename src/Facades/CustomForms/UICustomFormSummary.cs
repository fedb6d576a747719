namespace VALNEVIK.Huxley.UI.Model.Facades.CustomForms
{
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.RF.API.FormTemplates;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Utilities;

    /// <summary>
    /// Class for custom form summary
    /// </summary>
    public class UICustomFormSummary : UIObject<ICustomFormSummary>, IUICheckable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UICustomFormSummary"/> class.
        /// </summary>
        /// <param name="customForm">The customs form.</param>
        public UICustomFormSummary(ICustomFormSummary customForm)
            : base(customForm)
        {
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id
        {
            get
            {
                return this.BusinessObject.Id;
            }
        }

        /// <summary>
        /// Gets the name of the form.
        /// </summary>
        /// <value>
        /// The name of the form.
        /// </value>
        public string FormName
        {
            get
            {
                return this.BusinessObject.FormName;
            }
        }

        /// <summary>
        /// Gets the type of the form.
        /// </summary>
        /// <value>
        /// The type of the form.
        /// </value>
        public string FormType
        {
            get
            {
                // Localised text of the category; a missing category becomes the enum's zero value
                // first.
                return this.FormCategory.GetLocalisedText(this.Context.ProductProfile);
            }
        }

        /// <summary>
        /// Gets the form category.
        /// </summary>
        /// <value>
        /// The form category.
        /// </value>
        public FormCategories FormCategory
        {
            get
            {
                // A null FormCategory is cast from 0, so it shows as whichever FormCategories
                // member has that value.
                return (FormCategories)this.BusinessObject.FormCategory.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get 
            {
                return this.BusinessObject.Description;
            }
        }

        /// <summary>
        /// Gets or sets the checked.
        /// </summary>
        /// <value>
        /// The checked.
        /// </value>
        public bool Checked { get; set; }
        /// <summary>
        /// Gets or sets the read only.
        /// </summary>
        /// <value>
        /// The read only.
        /// </value>
        public bool ReadOnly { get; set; }
    }
}
