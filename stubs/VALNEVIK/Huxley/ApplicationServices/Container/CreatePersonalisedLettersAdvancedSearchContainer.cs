// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.IAPI.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class CreatePersonalisedLettersAdvancedSearchContainer : ICreatePersonalisedLettersAdvancedSearchContainer
    {
        public IList<IPersonalisedLettersCardSummary> Cards { get; set; } = new List<IPersonalisedLettersCardSummary>();
        public CardType? CardType { get; set; }
        public int? CardId { get; set; }
        public string Postcode { get; set; }
        public DateTime? LastContactBefore { get; set; }
        public DateTime? RecontactOnOrBefore { get; set; }
        public string Identifiers { get; set; }
    }
}
