/*
 * Exposes the card and amount shared by UI transfer events.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public interface IUIBaseTransferEvent
    {
        UICard CardEntity { get; }
        IUIAmount Amount { get; }
    }
}
