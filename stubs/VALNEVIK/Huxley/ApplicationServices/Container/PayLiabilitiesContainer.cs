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
    }
}
