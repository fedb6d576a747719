// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IPromptUserToCreateGeneralAccountingEventFromTemplateAction : ICreateFromTemplateAction
    {
    }
}
