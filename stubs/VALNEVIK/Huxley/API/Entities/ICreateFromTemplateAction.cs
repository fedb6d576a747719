// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// Makes a transaction from a saved template.
    /// </summary>
    public interface ICreateFromTemplateAction : IAction
    {
        string Description { get; set; }

        string CustomNumber { get; set; }

        bool NotifyUser { get; set; }

        int NotifyUserId { get; set; }

        int TemplateId { get; set; }

        bool UseCustomNumber { get; set; }
    }
}
