namespace VALNEVIK.Huxley.UI.Model.Facades.CustomForms
{
    using VALNEVIK.Huxley.RF.API.FormTemplates;
    using VALNEVIK.Huxley.UI.API.Base;

    /// <summary>
    /// The ui form category.
    /// </summary>
    public class UIFormCategory : IUICheckable
    {
        /// <summary>
        /// Gets or sets Description.
        /// </summary>
        public string Description { get; set; }

        #region IUICheckable Members

        /// <summary>
        /// Gets or sets Checked.
        /// </summary>
        public bool Checked { get; set; }

        /// <summary>
        /// Gets or sets ReadOnly.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        public FormCategories Category { get; set; }

        #endregion
    }
}
