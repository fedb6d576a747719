// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IBankRegisterContainer : IObjectContainer
    {
        IAccountContainer AccountContainer { get; set; }

        IPurchaseHelperObject NewPurchaseHelperObject { get; }

        IReceiveMoneyHelperObject NewReceiveMoneyHelperObject { get; }

        ISaleHelperObject NewSaleHelperObject { get; }

        ISpendMoneyHelperObject NewSpendMoneyHelperObject { get; }

        IEnumerable<IBusinessRuleDescriptor> SpendMoneyHelperRules { get; }

        IEnumerable<IBusinessRuleDescriptor> ReceiveMoneyHelperRules { get; }

        IEnumerable<IBusinessRuleDescriptor> SaleHelperRules { get; }

        IEnumerable<IBusinessRuleDescriptor> PurchaseHelperRules { get; }
    }
}
