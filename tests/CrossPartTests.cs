using System;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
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

        [Fact]
        public void TimeBillingInvoiceStoresASaleThatShowsInTheSalesRegister()
        {
            var companyFile = Start.SignIn("CrossTimeBilling");
            var activityId = JobsTests.NewActivity(companyFile, "LAB", 60m);
            JobsTests.NewSlip(companyFile, activityId, 7, 8, 2m, new DateTime(2026, 9, 1));
            var context = JobsTests.Open<TimeBillingInvoiceContext>(companyFile, UIViewType.TimeBillingInvoice);
            var summaries = context.GetFilteredActivitySummaries(8, null, null, true, true).ActivitySlipSummaries.ToList();
            Assert.Empty(JobsTests.Save(context, c =>
            {
                ((TimeBillingInvoiceContainer)c).CustomerId = 8;
                ((TimeBillingInvoiceContainer)c).ActivitySlipSummaries = summaries;
            }));

            int saleId;
            using (var register = (SalesRegisterContext)companyFile.GetNewContext(UIViewType.SalesRegister))
            {
                var row = new UISaleRegister(register.GetAllSaleRegisterSummary(8, null, null).SaleRegisterSummaries.Single());
                Assert.Equal(120m, row.BalanceDue);
                saleId = row.BusinessObject.Id;
            }
            var sale = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = new UISaleEvent(sale.GetSaleEventContainerById(saleId, false).SaleEvent);
            invoice.SetContext(sale);
            Assert.Equal(context.ReturnActivitySlipTransaction.Id, invoice.ActivitySlipTransactionId);
            Assert.Equal(2m, invoice.BusinessObject.Lines.OfType<API.Entities.Lines.ISaleEventTimeBillingLine>().Single().UnitCount);
        }
    }
}
