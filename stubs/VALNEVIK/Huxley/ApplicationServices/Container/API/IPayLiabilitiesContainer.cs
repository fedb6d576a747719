// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPayLiabilitiesContainer : IObjectContainer
    {
        IAccountBalance AccountBalance { get; set; }

        string NextEventId { get; set; }

        IEnumerable<IBusinessRuleDescriptor> EventValidationRule { get; }

        /// <summary>
        /// The pay liability being paid.
        /// </summary>
        VALNEVIK.Huxley.API.Entities.PayrollAU.IPayLiabilityEvent PayLiabilityEvent { get; set; }

        /// <summary>
        /// The amounts withheld from recorded pays and not paid yet.
        /// </summary>
        IList<VALNEVIK.Huxley.Presentation.API.PresentationEntities.IPayLiabilitySummary> Liabilities { get; set; }

        /// <summary>
        /// The liabilities the event pays.
        /// </summary>
        IList<VALNEVIK.Huxley.Presentation.API.PresentationEntities.IPayLiabilitySummary> ToPay { get; set; }
    }
}
