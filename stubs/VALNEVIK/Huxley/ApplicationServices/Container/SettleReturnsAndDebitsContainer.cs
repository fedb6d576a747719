// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class SettleReturnsAndDebitsContainer : ISettleReturnsAndDebitsContainer
    {
        public IEnumerable<IBusinessRuleDescriptor> EventValidationRule { get; set; } = new List<IBusinessRuleDescriptor>();

        public IReceiveRefundEvent ReceiveRefundEvent { get; set; }
    }
}
