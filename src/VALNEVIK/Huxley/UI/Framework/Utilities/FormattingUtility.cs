using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// How the screens write names out.
    /// </summary>
    public static class FormattingUtility
    {
        /// <summary>
        /// The name a card is listed under: "Name, Name2" for an individual (just Name when there
        /// is no Name2), the company name otherwise.
        /// </summary>
        public static string GetFullCardName(ICardLookup card)
        {
            if (card.IsIndividual)
            {
                return string.IsNullOrEmpty(card.Name2) ? card.Name : card.Name + ", " + card.Name2;
            }
            return card.CompanyName;
        }
    }
}
