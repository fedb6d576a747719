/*
 * Declares a sale line exposing its business object as object, a line kind, a settable
 * description, a read-only default description (settable on purchase lines) and a switch to
 * suppress UI change notifications.
 */
namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIEnterSalesLineBase
    {
        object BusinessObject { get; }

        EnterSalesLineTypes LineType { get; }

        string Description { get; set; }

        string DefaultDescription { get; }

        bool SuppressUIPropertyChanged { get; set; }
    }
}
