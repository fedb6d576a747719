// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class BASInformationContainer : IBASInformationContainer
    {
        public IEnumerable<IBusinessRuleDescriptor> BASInformationValidationRule { get; set; }
    }
}
