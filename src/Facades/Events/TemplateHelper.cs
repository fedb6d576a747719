/*
 * Keeps only those event validation results whose property names also fail validation on the
 * template. When propertyNames is null, the whole template is validated once. Otherwise each named
 * property is validated on the template, and the matching event results are merged into one
 * sequence. If the template produces no failures, an empty list is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    internal static class TemplateHelper
    {
        public static IEnumerable<IValidationResult> GetValidationResultsOnEditTemplateMode<TIEvent, TIEventTemplate>(
            TIEvent evt,
            TIEventTemplate template, 
            IEnumerable<string> propertyNames,
            Func<TIEventTemplate, IEnumerable<IValidationResult>> validateObject,
            Func<TIEventTemplate, string, IEnumerable<IValidationResult>> validateProperty,
            Func<TIEvent, IEnumerable<string>, IEnumerable<IValidationResult>> getValidationResults)
            where TIEvent : class
            where TIEventTemplate : class, IBusinessObject
        {
            // Reassigned for each property in the loop, so lambdas must not capture it directly.
            IEnumerable<IValidationResult> templResults;
            IEnumerable<IValidationResult> list = new List<IValidationResult>();


            if (propertyNames == null)
            {
                templResults = validateObject(template).ToList();

                if (templResults.Any())
                {
                    // In this branch propertyNames is null, and that null is passed on to
                    // getValidationResults unchanged.
                    list = getValidationResults(
                        evt,
                        propertyNames)
                        .Where((l => templResults.Select((t => t.PropertyName)).Contains(l.PropertyName)));
                }
            }
            else
            {
                foreach (var prop in propertyNames)
                {
                    templResults = validateProperty(template, prop).ToList();

                    if (templResults.Any())
                    {
                        // Per-iteration copy for the deferred Where below. Without it, every
                        // filter would read the last templResults assigned by the loop.
                        var includeResults = templResults;

                        var level1PropertyResults = getValidationResults(
                            evt,
                            propertyNames)
                            .Where((l => includeResults.Select((t => t.PropertyName)).Contains(l.PropertyName)));

                        // Union drops results that are equal under default equality, so several
                        // properties matching the same result add it once.
                        list = list.Union(level1PropertyResults);
                    }
                }
            }
            // The filtering is deferred and runs when the caller enumerates the result.
            return list;
        }
    }
}
