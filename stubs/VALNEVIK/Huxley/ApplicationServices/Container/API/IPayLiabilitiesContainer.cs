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
    }
}
