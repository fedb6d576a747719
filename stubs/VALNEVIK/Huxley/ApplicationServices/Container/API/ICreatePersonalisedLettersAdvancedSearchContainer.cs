// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.IAPI.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface ICreatePersonalisedLettersAdvancedSearchContainer : IObjectContainer
    {
        /// <summary>
        /// The cards the search found.
        /// </summary>
        IList<IPersonalisedLettersCardSummary> Cards { get; }

        /// <summary>
        /// What the search looks for; a criterion left empty matches every card.
        /// </summary>
        CardType? CardType { get; }

        int? CardId { get; }

        string Postcode { get; }

        DateTime? LastContactBefore { get; }

        DateTime? RecontactOnOrBefore { get; }

        /// <summary>
        /// Identifier letters a card must all carry, e.g. "AC".
        /// </summary>
        string Identifiers { get; }
    }
}
