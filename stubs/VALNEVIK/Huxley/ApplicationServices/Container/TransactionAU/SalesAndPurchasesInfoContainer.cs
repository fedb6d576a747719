// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container.TransactionAU
{
    public class SalesAndPurchasesInfoContainer : ISalesAndPurchasesInfoContainer
    {
        public decimal SalesBalanceDue { get; set; }
        public decimal PurchasesBalanceDue { get; set; }
    }
}
