// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class BASInformationContainer : IBASInformationContainer
    {
        public IEnumerable<IBusinessRuleDescriptor> BASInformationValidationRule { get; set; }
        public IBASLinkOptions BASLinkOptions { get; set; }
    }
}
