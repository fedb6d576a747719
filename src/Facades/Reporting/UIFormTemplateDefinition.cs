using VALNEVIK.Huxley.RF.API.FormTemplates;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Reporting
{
    /// <summary>
    /// A UI facade class defining a FormTemplateDefinition.
    /// </summary>
    public class UIFormTemplateDefinition : UIObject<FormTemplateDefinition>
    {
        /// <summary>
        /// Initializes an instance of the <see cref="UIFormTemplateDefinition"/> class.
        /// </summary>
        /// <param name="definition">The underlying business entity to present in the UI.</param>
        public UIFormTemplateDefinition(FormTemplateDefinition definition) : base(definition)
        {
        }

        /// <summary>
        /// Gets the form template type.
        /// </summary>
        public FormTemplateType TemplateType
        {
            get { return BusinessObject.TemplateType; }
        }

        /// <summary>
        /// Gets the form template name.
        /// </summary>
        public string FormTemplateName
        {
            get { return BusinessObject.FormTemplateName; }
        }

        /// <summary>
        /// Gets whether the template is a base template.
        /// </summary>
        public bool IsBaseTemplate
        {
            get { return BusinessObject.IsBaseTemplate; }
        }

        /// <summary>
        /// Gets whether the template is a valid custom form.
        /// </summary>
        public bool IsValidCustomForm
        {
            get { return BusinessObject.IsValidCustomForm; }
        }

        /// <summary>
        /// Gets the form template definition unique identifier.
        /// </summary>
        /// <returns>The <see cref="FormTemplateDefinition" /> identifier.</returns>
        public override int? GetIdentity()
        {
            // XOR of hash codes can collide for different pairs, and FormTemplateName must not be
            // null or this throws.
            return FormTemplateName.GetHashCode() ^ TemplateType.GetHashCode();
        }
    }
}
