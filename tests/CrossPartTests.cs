using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// Jobs that join parts: what one part saves shows on the screens of another.
    /// </summary>
    public class CrossPartTests
    {
        [Fact]
        public void SavedInvoiceAndBillShowInTheCardsBalancesAndCardList()
        {
            var companyFile = Start.SignIn("CrossBalances");
            var customer = CardsTests.SaveNewCard(companyFile, CardType.Customer, c => c.CompanyName = "Harbour Traders");
            var sale = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            SalesTests.Save(sale, SalesTests.NewInvoice(companyFile, sale, customer, (100m, "GST")));

            using (var context = (BalancesCustomerContext)companyFile.GetNewContext(UIViewType.BalancesCustomer))
            {
                var analysis = new UIAgedAnalysis(context.GetBalancesCustomerContainer().AgedAnalyses.Single());
                Assert.Equal(110m.ToString("C2"), analysis.CurrentBalance);
                Assert.Equal(110m, analysis.Period1Total);
            }
            // A bill, stored by the purchases as it is, counts to the supplier's balance.
            var supplier = CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Coastal Supplies");
            PurchasesTests.SaveBill(companyFile, supplier, 50m);
            using (var context = (BalancesSupplierContext)companyFile.GetNewContext(UIViewType.BalancesSupplier))
            {
                Assert.Equal(55m.ToString("C2"), new UIAgedAnalysis(context.GetBalancesSupplierContainer().AgedAnalyses.Single()).CurrentBalance);
            }
            using (var context = (CardListContext)companyFile.GetNewContext(UIViewType.CardList))
            {
                Assert.Equal(new[] { 55m, 110m }, context.GetContainerObject().Cards.Select(c => new UICardBalance(c).CurrentBalance));
            }
        }
    }
}
