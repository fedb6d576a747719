using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Context for printing and emailing statements; it derives from IUIContext, not from a
    /// container business context.
    /// </summary>
    public interface IPrintStatementContext : IUIContext
    {
        /// <summary>
        /// Print and email filters are passed separately and returned in one container.
        /// </summary>
        IPrintStatementContainer GetPrintEmailStatement(IStatementSummaryFilter printfilter, IStatementSummaryFilter emailfilter);

        /// <summary>
        /// Updates an email address on a card.
        /// </summary>
        /// <param name="emailAddress">The new email address.</param>
        /// <param name="emailNumber">The number of the email address on the card.</param>
        /// <param name="cardId">The card identifier.</param>
        /// <returns>True if the update succeeded, otherwise false.</returns>
        bool UpdateEmailAddressOnCard(string emailAddress, int emailNumber, int cardId);
    }
}
