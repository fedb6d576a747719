// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PayLiabilitiesContainer : IPayLiabilitiesContainer
    {
        public IAccountBalance AccountBalance { get; set; }

        public string NextEventId { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> EventValidationRule { get; set; }

        /// <summary>
        /// The pay liability being paid.
        /// </summary>
        public VALNEVIK.Huxley.API.Entities.PayrollAU.IPayLiabilityEvent PayLiabilityEvent { get; set; }

        /// <summary>
        /// The amounts withheld from recorded pays and not paid yet.
        /// </summary>
        public IList<VALNEVIK.Huxley.Presentation.API.PresentationEntities.IPayLiabilitySummary> Liabilities { get; set; } = new List<VALNEVIK.Huxley.Presentation.API.PresentationEntities.IPayLiabilitySummary>();

        /// <summary>
        /// The liabilities the event pays.
        /// </summary>
        public IList<VALNEVIK.Huxley.Presentation.API.PresentationEntities.IPayLiabilitySummary> ToPay { get; set; } = new List<VALNEVIK.Huxley.Presentation.API.PresentationEntities.IPayLiabilitySummary>();
    }
}
