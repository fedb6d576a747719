// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Sales numbering: the next number of each kind of sale, worked out from the saved sales.
    /// </summary>
    public class SalesNumberingContainerService : StandInContainerService<ISalesNumberingContainer>, ISalesNumberingContainerService
    {
        public SalesNumberingContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override ISalesNumberingContainer Load(int? id)
        {
            var container = new SalesNumberingContainer { UseSeparateNumbering = SalesNumbering.UseSeparateNumbering(Data) };
            foreach (IdentifierSequenceEventType type in Enum.GetValues(typeof(IdentifierSequenceEventType)))
            {
                container.NextNumbers[type] = SalesNumbering.Next(Data, type);
            }
            return container;
        }

        /// <summary>
        /// Every next number must be given.
        /// </summary>
        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var container = entity as ISalesNumberingContainer;
            if (container != null && container.NextNumbers.Values.Any(string.IsNullOrWhiteSpace))
            {
                yield return ValidationFinding.Error(container, "NextNumbers", RuleCode.Required);
            }
        }

        protected override void Save(ISalesNumberingContainer container)
        {
            SalesNumbering.Save(Data, container.UseSeparateNumbering, container.NextNumbers);
        }
    }
}
