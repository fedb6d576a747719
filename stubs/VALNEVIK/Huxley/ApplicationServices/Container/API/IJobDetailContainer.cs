// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IJobDetailContainer : IObjectContainer
    {
        IJob Job { get; }

        IEnumerable<IBusinessRuleDescriptor> JobValidationRule { get; }
    }
}
