using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    public class SalesTests
    {
        private static int Customer(IUICompanyFile companyFile, string name)
        {
            return CardsTests.SaveNewCard(companyFile, CardType.Customer, c => c.CompanyName = name);
        }

        private static UIAccount Account(IUICompanyFile companyFile, IUIContext context, string name)
        {
            companyFile.RefreshCache(new[] { SetType.Account });
            Assert.True(companyFile.TryGetLookupData<IAccountLookup>(out var accounts));
            var lookup = new UIAccountLookup(null);
            lookup.SetContext(context);
            return (UIAccount)lookup.BuildLookup<UIAccountLookup, IAccountLookup>(accounts.Single(a => a.AccountName == name).Id).GetUIEntityFromLookup();
        }

        private static UITaxCode TaxCode(IUICompanyFile companyFile, IUIContext context, string code)
        {
            companyFile.RefreshCache(new[] { SetType.TaxCodeSet });
            var taxCode = new UITaxCode(context.GetCachedItemMap<ITaxCode>().Values.Single(t => t.Code == code));
            taxCode.SetContext(context);
            return taxCode;
        }

        /// <summary>
        /// A new invoice to the customer (none when 0) with a line for each amount and tax code.
        /// </summary>
        internal static UISaleEvent NewInvoice(IUICompanyFile companyFile, EnterSaleContext context, int customerId, params (decimal Amount, string TaxCode)[] lines)
        {
            context.SaleFormType = EnterSalesFormType.Invoice;
            var invoice = new UISaleEvent(context.GetCompositeObjectNewSaleEventContainer(null).SaleEvent);
            invoice.SetContext(context);
            if (customerId != 0)
            {
                invoice.Card = invoice.BuildLookup<UICardLookup, ICardLookup>(customerId);
            }
            foreach (var (amount, code) in lines)
            {
                invoice.Lines.AddNew();
                var line = (UISaleEventLine)invoice.Lines.Last();
                line.Account = Account(companyFile, context, "Sales");
                line.Amount = amount;
                line.TaxCode = TaxCode(companyFile, context, code);
            }
            return invoice;
        }

        internal static void Save(EnterSaleContext context, UISaleEvent invoice)
        {
            context.SetContainerContents += args => ((SaleEventContainer)args.Container).SaleEvent = invoice.BusinessObject;
            context.ProcessValidationMessages += args => args.Proceed = false;
            context.ProcessContainerObject();
        }

        [Fact]
        public void InvoiceTotalsAndTaxComeFromItsLinesAndTheNextInvoiceTakesTheNextNumber()
        {
            var companyFile = Start.SignIn("Invoice");
            var customer = Customer(companyFile, "Harbour Traders");
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = NewInvoice(companyFile, context, customer, (100m, "GST"), (40m, "FRE"));

            Assert.Equal("00000001", invoice.EventId);
            Assert.Equal(140m, invoice.SubTotal);
            Assert.Equal(10m, invoice.TaxTotal);
            Assert.Equal(150m, invoice.Amount.Value);
            Assert.Equal(150m, invoice.BalanceDue);
            Save(context, invoice);
            Assert.Equal(customer, context.SavedCardId);

            var reloaded = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var saved = new UISaleEvent(reloaded.GetSaleEventContainerById(context.SavedSaleId, false).SaleEvent);
            saved.SetContext(reloaded);
            Assert.Equal(new[] { 100m, 40m }, saved.Lines.OfType<UISaleEventLine>().Select(l => l.Amount));
            Assert.Equal(150m, saved.Amount.Value);
            Assert.Equal("Open", saved.Status);

            // The next invoice follows the last saved one; one without a customer is not saved.
            var nextContext = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var next = NewInvoice(companyFile, nextContext, 0, (20m, "GST"));
            Assert.Equal("00000002", next.EventId);
            Assert.Throws<HuxleyUIException>(() => Save(nextContext, next));
        }
        [Fact]
        public void SalesNumberingKeepsTheNextNumberSetButNotAnEmptyOne()
        {
            var companyFile = Start.SignIn("SalesNumbering");
            using (var context = (SalesNumberingContext)companyFile.GetNewContext(UIViewType.SalesNumbering))
            {
                var numbering = context.GetContainerObject();
                Assert.False(numbering.UseSeparateNumbering);
                Assert.Equal("00000001", numbering.NextNumbers[IdentifierSequenceEventType.Sale]);

                // The finding is on the container, which no screen field shows: the save just does not happen.
                AccountsTests.Save<ISalesNumberingContainer>(context, c => c.NextNumbers[IdentifierSequenceEventType.Sale] = " ");
            }
            using (var context = (SalesNumberingContext)companyFile.GetNewContext(UIViewType.SalesNumbering))
            {
                Assert.Equal("00000001", context.GetContainerObject().NextNumbers[IdentifierSequenceEventType.Sale]);
            }
            using (var context = (SalesNumberingContext)companyFile.GetNewContext(UIViewType.SalesNumbering))
            {
                AccountsTests.Save<ISalesNumberingContainer>(context, c => c.NextNumbers[IdentifierSequenceEventType.Sale] = "INV00100");
            }
            using (var context = (SalesNumberingContext)companyFile.GetNewContext(UIViewType.SalesNumbering))
            {
                var numbering = context.GetContainerObject();
                Assert.Equal("INV00100", numbering.NextNumbers[IdentifierSequenceEventType.Sale]);
                Assert.Equal("INV00100", numbering.NextNumbers[IdentifierSequenceEventType.Order]);
            }
        }
    }
}
