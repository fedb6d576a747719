// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPurchaseQuoteContainer : IPurchaseContainer
    {
        IEnumerable<IBusinessRuleDescriptor> PurchaseQuoteRules { get; }

        IPurchaseQuote PurchaseQuote { get; set; }
    }
}
