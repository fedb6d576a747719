// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IHistoricalPurchaseContainer : IObjectContainer
    {
        IPurchaseEvent PurchaseEvent { get; set; }
        IEnumerable<IBusinessRuleDescriptor> PurchaseEventRules { get; }
    }
}
