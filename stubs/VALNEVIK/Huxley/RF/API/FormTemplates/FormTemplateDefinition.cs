// Business-layer stand-in.
namespace VALNEVIK.Huxley.RF.API.FormTemplates
{
    /// <summary>
    /// A form template: what it prints, its name, and whether it is a base template or a valid
    /// customised form.
    /// </summary>
    public class FormTemplateDefinition
    {
        public FormTemplateDefinition()
        {
        }

        public FormTemplateDefinition(FormTemplateType templateType)
        {
            TemplateType = templateType;
        }

        public FormTemplateType TemplateType { get; set; }

        public string FormTemplateName { get; set; }

        public bool IsBaseTemplate { get; set; }

        public bool IsValidCustomForm { get; set; }
    }
}
