// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core.Validation;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IBASInformationContainer : IObjectContainer
    {
        IEnumerable<IBusinessRuleDescriptor> BASInformationValidationRule { get; }
    }
}
