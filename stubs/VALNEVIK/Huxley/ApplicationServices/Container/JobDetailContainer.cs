// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class JobDetailContainer : IJobDetailContainer
    {
        public IJob Job { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> JobValidationRule { get; set; }
    }
}
