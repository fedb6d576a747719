// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class BankRegisterContainer : IBankRegisterContainer
    {
        public IAccountContainer AccountContainer { get; set; }

        public IPurchaseHelperObject NewPurchaseHelperObject { get; set; }

        public IReceiveMoneyHelperObject NewReceiveMoneyHelperObject { get; set; }

        public ISaleHelperObject NewSaleHelperObject { get; set; }

        public ISpendMoneyHelperObject NewSpendMoneyHelperObject { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> SpendMoneyHelperRules { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> ReceiveMoneyHelperRules { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> SaleHelperRules { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> PurchaseHelperRules { get; set; }
    }
}
