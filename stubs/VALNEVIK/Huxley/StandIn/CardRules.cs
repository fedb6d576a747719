// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The business rules of cards and the small records around them, and the results they give.
    /// </summary>
    public static class CardRules
    {
        /// <summary>
        /// A company card needs its company name; an individual's card its last name (Name).
        /// </summary>
        public static IList<IValidationResult> Validate(ICard card)
        {
            var results = new List<IValidationResult>();
            if (card.IsIndividual)
            {
                ValidationFinding.RequireText(results, card, nameof(ICard.Name), card.Name);
            }
            else
            {
                ValidationFinding.RequireText(results, card, nameof(ICard.CompanyName), card.CompanyName);
            }
            return results;
        }

        /// <summary>
        /// Only the results about the named properties.
        /// </summary>
        public static IEnumerable<IValidationResult> Only(IEnumerable<IValidationResult> results, IEnumerable<string> propertyNames)
        {
            var names = new HashSet<string>(propertyNames ?? Enumerable.Empty<string>());
            return names.Count == 0 ? results : results.Where(r => names.Contains(r.PropertyName)).ToList();
        }
    }
}
