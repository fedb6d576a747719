/*
 * Declares a helper that takes a card, then sets an address either by index or from address text.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUICardAdressHelper
    {
        void SetCardForAddress(UICardLookup card);

        UICardLookup CardForAddress { get; }

        void SetAddress(int index);

        void SetAddress(string address);
    }
}
