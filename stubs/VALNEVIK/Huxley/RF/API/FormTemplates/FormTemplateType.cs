// Business-layer stand-in.
namespace VALNEVIK.Huxley.RF.API.FormTemplates
{
    /// <summary>
    /// What a form template prints.
    /// </summary>
    public enum FormTemplateType
    {
        PayChequeForm,
    }
}
