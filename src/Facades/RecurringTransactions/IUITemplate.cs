/*
 * Declares a template whose card id is nullable, so a template can have no card.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public interface IUITemplate
    {
        int? CardId { get; set; }
    }
}
