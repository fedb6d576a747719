// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class HistoricalPurchaseContainer : IHistoricalPurchaseContainer
    {
        public IPurchaseEvent PurchaseEvent { get; set; }
        public IEnumerable<IBusinessRuleDescriptor> PurchaseEventRules { get; set; }
    }
}
