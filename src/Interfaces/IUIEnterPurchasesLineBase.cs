/*
 * Declares a purchase line with a line kind, settable description and default description, and a
 * switch to suppress UI change notifications.
 */
namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIEnterPurchasesLineBase
    {

        EnterPurchasesLineTypes LineType { get; }

        string Description { get; set; }

        string DefaultDescription { get; set; }

        bool SuppressUIPropertyChanged { get; set; }
    }
}
