/*
 * Declares the settings of a create-from-template action: description, custom number with a switch
 * to use it, the template id, and whether and whom to notify.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public interface IUICreateFromTemplateAction
    {
        string Description { get; set; }
        string CustomNumber { get; set; }
        int TemplateId { get; set; }
        bool NotifyUser { get; set; }
        int NotifyUserId { get; set; }
        bool UseCustomNumber { get; set; }
    }
}
