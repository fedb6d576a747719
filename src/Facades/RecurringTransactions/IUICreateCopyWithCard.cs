/*
 * Extends the create-copy contract with a settable card lookup for copies tied to a card.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public interface IUICreateCopyWithCard : IUICreateCopyBase
    {
        UICardLookup Card { get; set; }
    }
}
