// Business-layer stand-in.
using System.Linq;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.TransactionAU;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The balances due on the stored invoices and bills; nothing of it is saved.
    /// </summary>
    public class SalesAndPurchasesInfoContainerService : StandInContainerService<ISalesAndPurchasesInfoContainer>, ISalesAndPurchasesInfoContainerService
    {
        public SalesAndPurchasesInfoContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override ISalesAndPurchasesInfoContainer Load(int? id)
        {
            return new SalesAndPurchasesInfoContainer
            {
                SalesBalanceDue = Data.List<object>(SetType.InvoiceItem).Sum(r => Record.Get<decimal>(r, "BalanceDue")),
                PurchasesBalanceDue = Data.List<object>(SetType.PurchaseEvent).Sum(PurchaseEvents.BalanceDue),
            };
        }

        protected override void Save(ISalesAndPurchasesInfoContainer container)
        {
        }
    }
}
