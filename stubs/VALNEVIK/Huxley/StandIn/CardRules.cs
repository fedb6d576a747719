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
        /// A value the record cannot be saved without is empty.
        /// </summary>
        public const int Required = (int)RuleCode.Required;

        /// <summary>
        /// The record points at a card that is not stored.
        /// </summary>
        public const int CardNotFound = (int)RuleCode.RecordMissing;

        /// <summary>
        /// Two cards to combine are the same card or of different types.
        /// </summary>
        public const int CardsNotCombinable = 1101;

        /// <summary>
        /// A company card needs its company name; an individual's card its last name (Name).
        /// </summary>
        public static IList<IValidationResult> Validate(ICard card)
        {
            var results = new List<IValidationResult>();
            if (card.IsIndividual)
            {
                RequireText(results, card, nameof(ICard.Name), card.Name);
            }
            else
            {
                RequireText(results, card, nameof(ICard.CompanyName), card.CompanyName);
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

        public static void RequireText(IList<IValidationResult> results, object record, string propertyName, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                results.Add(Error(record, propertyName, Required));
            }
        }

        public static IValidationResult Error(object record, string propertyName, int code)
        {
            return new ValidationFinding(record, propertyName, Severity.Error, (RuleCode)code);
        }
    }
}
