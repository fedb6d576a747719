// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IBASInformationContainer : IObjectContainer
    {
        IEnumerable<IBusinessRuleDescriptor> BASInformationValidationRule { get; }
        IBASLinkOptions BASLinkOptions { get; set; }
    }
}
