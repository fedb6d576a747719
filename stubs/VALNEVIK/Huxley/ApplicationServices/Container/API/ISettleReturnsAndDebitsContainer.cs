// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// A refund received from a supplier against a debit (a bill owed back to the company).
    /// </summary>
    public interface ISettleReturnsAndDebitsContainer : IObjectContainer
    {
        IEnumerable<IBusinessRuleDescriptor> EventValidationRule { get; }

        IReceiveRefundEvent ReceiveRefundEvent { get; }
    }
}
