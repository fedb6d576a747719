/*
 * Drives the sales side of the accounting program through its screen models: each fact signs in to
 * a company file under its own name, makes customers, items, invoices, payments, refunds and
 * reversals through facades, saves them through a context, then reads them back through new
 * contexts, registers, account balances or item values. The helpers share one pattern: get a
 * context from the company file, wrap the container's business object in a facade, call
 * SetContext, and hook SetContainerContents so that saving puts that facade's business object into
 * the container. Several helpers are internal and reused elsewhere, and these facts lean on
 * helpers in CardsTests, InventoryTests, AccountsTests, BankingTests, PurchasesTests and
 * CrossPartTests. Asserted invoice numbers such as 00000001 expect each named company file to hold
 * no sales when the fact starts.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.SalesAU;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Context.ARLive;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Currency;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// Holds no fields; every helper is static and takes the company file or context it works on,
    /// so facts share nothing through the class.
    /// </summary>
    public class SalesTests
    {
        /// <summary>
        /// Saves a customer card that has only its company name set, and returns the id
        /// CardsTests.SaveNewCard hands back.
        /// </summary>
        private static int Customer(IUICompanyFile companyFile, string name)
        {
            return CardsTests.SaveNewCard(companyFile, CardType.Customer, c => c.CompanyName = name);
        }

        /// <summary>
        /// Returns the account with exactly this name as a UIAccount bound to the given context, so
        /// it can be set on a line or payment of that context.
        /// </summary>
        internal static UIAccount Account(IUICompanyFile companyFile, IUIContext context, string name)
        {
            // The cache is refreshed first so accounts added since the file was opened are in the
            // lookup data read next.
            companyFile.RefreshCache(new[] { SetType.Account });
            Assert.True(companyFile.TryGetLookupData<IAccountLookup>(out var accounts));
            var lookup = new UIAccountLookup(null);
            lookup.SetContext(context);
            // Single throws when no account or more than one has the name, so the names passed in
            // must each match one account.
            return (UIAccount)lookup.BuildLookup<UIAccountLookup, IAccountLookup>(accounts.Single(a => a.AccountName == name).Id).GetUIEntityFromLookup();
        }

        /// <summary>
        /// Returns the tax code whose Code matches exactly, read from the context's cached map
        /// after refreshing the tax code set; Single throws on none or on duplicates.
        /// </summary>
        internal static UITaxCode TaxCode(IUICompanyFile companyFile, IUIContext context, string code)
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
            // The form type is set on the context before the new sale container is asked for; the
            // order fact sets Order the same way before asking for an order container.
            context.SaleFormType = EnterSalesFormType.Invoice;
            var invoice = new UISaleEvent(context.GetCompositeObjectNewSaleEventContainer(null).SaleEvent);
            invoice.SetContext(context);
            // Zero stands for no customer; the first fact passes 0 to show that such an invoice
            // cannot be saved.
            if (customerId != 0)
            {
                invoice.Card = invoice.BuildLookup<UICardLookup, ICardLookup>(customerId);
            }
            // With no tuples the invoice has no lines; the item and foreign-currency facts call it
            // that way and add their own lines afterwards.
            foreach (var (amount, code) in lines)
            {
                invoice.Lines.AddNew();
                // The cast throws if the new line is of another kind, which is why facts needing
                // item lines pass no lines here and switch the layout first. Every line posts to
                // the account named Sales, and Account refreshes the account cache once per line.
                var line = (UISaleEventLine)invoice.Lines.Last();
                line.Account = Account(companyFile, context, "Sales");
                // With 100 on a GST line and 40 on a FRE line the first fact expects a subtotal of
                // 140, tax of 10 (10% of the GST line only) and a total of 150.
                line.Amount = amount;
                line.TaxCode = TaxCode(companyFile, context, code);
            }
            return invoice;
        }

        internal static void Save(EnterSaleContext context, UISaleEvent invoice)
        {
            // When the context builds its container for saving, this handler puts the invoice's
            // business object into it.
            context.SetContainerContents += args => ((SaleEventContainer)args.Container).SaleEvent = invoice.BusinessObject;
            // Each validation message is answered with Proceed set to false, so a save with
            // messages does not go ahead; the first fact expects such a refused save to surface as
            // a HuxleyUIException.
            context.ProcessValidationMessages += args => args.Proceed = false;
            // Handlers are added with +=, so calling Save twice on one context would run each
            // handler twice; every caller uses a context for a single save.
            context.ProcessContainerObject();
        }

        /// <summary>
        /// Saves a new invoice to the customer with a line for each amount and tax code; its id comes back.
        /// </summary>
        internal static int SaveInvoice(IUICompanyFile companyFile, int customerId, params (decimal Amount, string TaxCode)[] lines)
        {
            // A new EnterSale context per invoice keeps each saved invoice independent; after Save
            // the context's SavedSaleId holds the new sale's id.
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            Save(context, NewInvoice(companyFile, context, customerId, lines));
            return context.SavedSaleId;
        }

        /// <summary>
        /// The sale as a new context loads it.
        /// </summary>
        private static UISaleEvent Reload(IUICompanyFile companyFile, int saleId)
        {
            // A new context is used so the sale is read from what was stored, not from the saving
            // context's facade. The false argument loads the sale as it is; the reversal fact
            // passes true to get a reversal of it instead.
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var sale = new UISaleEvent(context.GetSaleEventContainerById(saleId, false).SaleEvent);
            sale.SetContext(context);
            return sale;
        }

        [Fact]
        public void InvoiceTotalsAndTaxComeFromItsLinesAndTheNextInvoiceTakesTheNextNumber()
        {
            // SignIn takes a name per fact, so each fact works in its own company file.
            var companyFile = Start.SignIn("Invoice");
            var customer = Customer(companyFile, "Harbour Traders");
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = NewInvoice(companyFile, context, customer, (100m, "GST"), (40m, "FRE"));

            // The number is given when the new invoice is built, before it is saved.
            Assert.Equal("00000001", invoice.EventId);
            Assert.Equal(140m, invoice.SubTotal);
            Assert.Equal(10m, invoice.TaxTotal);
            Assert.Equal(150m, invoice.Amount.Value);
            // Nothing has been paid yet, so the balance due equals the 150 total.
            Assert.Equal(150m, invoice.BalanceDue);
            Save(context, invoice);
            // After saving, the context also reports the card the sale was saved against.
            Assert.Equal(customer, context.SavedCardId);

            var saved = Reload(companyFile, context.SavedSaleId);
            // The reloaded lines keep their amounts and their order, 100 then 40.
            Assert.Equal(new[] { 100m, 40m }, saved.Lines.OfType<UISaleEventLine>().Select(l => l.Amount));
            Assert.Equal(150m, saved.Amount.Value);
            Assert.Equal("Open", saved.Status);

            // The next invoice follows the last saved one; one without a customer is not saved.
            var nextContext = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var next = NewInvoice(companyFile, nextContext, 0, (20m, "GST"));
            // The number follows the last saved invoice even though this one is never saved; the
            // save then fails because it has no customer.
            Assert.Equal("00000002", next.EventId);
            Assert.Throws<HuxleyUIException>(() => Save(nextContext, next));
        }

        /// <summary>
        /// A customer on the selling terms or a supplier on the buying terms of the type, due in the
        /// days or on the day of the month.
        /// </summary>
        internal static int CardOnTerms(IUICompanyFile companyFile, CardType type, string name, API.ValueObjects.TermsPaymentType paymentType, int days)
        {
            // Saves a card whose credit terms are set inside the card's own callback, so the terms
            // are stored with the card.
            return CardsTests.SaveNewCard(companyFile, type, c =>
            {
                c.CompanyName = name;
                // A customer's terms come from its selling details; any other card is cast to
                // UISupplier, so a type that is neither would throw here.
                var terms = c is UICustomer customer ? customer.SellingDetails.CreditTerms : ((UISupplier)c).BuyingDetails.CreditTerms;
                terms.PaymentType = paymentType;
                // The number means days after the invoice date for InNumberOfDays and the day of
                // the month for DayOfMonthAfterEOM, as the terms fact shows.
                terms.NumberOfDaysForBalanceDue = days;
            });
        }

        [Fact]
        public void AnInvoiceFallsDueByItsCustomersTermsOrThoseChosenOnItAndIsAgedFromThen()
        {
            var companyFile = Start.SignIn("InvoiceTerms");
            var customer = CardOnTerms(companyFile, CardType.Customer, "Harbour Traders", API.ValueObjects.TermsPaymentType.InNumberOfDays, 30);
            // Twenty days back leaves the invoice inside its 30 days, so the aging puts it in the
            // first period, not an overdue one.
            var dated = System.DateTime.Today.AddDays(-20);

            // Dated 20 days ago on the customer's 30 days, it falls due in 10 days: not overdue yet.
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = NewInvoice(companyFile, context, customer, (100m, "GST"));
            invoice.DateOccurred = dated;
            Save(context, invoice);
            var saved = Reload(companyFile, context.SavedSaleId);
            // The saved invoice carries the customer's terms, though the fact never set terms on
            // it.
            Assert.Equal(API.ValueObjects.TermsPaymentType.InNumberOfDays, saved.CreditTerms.PaymentType);
            // Thirty days on from the invoice date: dated 20 days ago, it falls due 10 days from
            // today.
            Assert.Equal(dated.AddDays(30), saved.DueDate);
            // The balances context is disposed once its aging has been read.
            using (var balances = (BalancesCustomerContext)companyFile.GetNewContext(UIViewType.BalancesCustomer))
            {
                // One customer with one invoice gives exactly one aged analysis holding one
                // transaction; Single throws otherwise.
                var aged = balances.GetBalancesCustomerContainer().AgedAnalyses.Single().Transactions.Single();
                // The 110 is the 100 line with its 10 GST, all in the first period and none in the
                // second.
                Assert.Equal(110m, aged.Period1);
                Assert.Equal(0m, aged.Period2);
            }

            // Terms chosen on the invoice itself: due on the 15th of the month after its month.
            var otherContext = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var other = NewInvoice(companyFile, otherContext, customer, (50m, "GST"));
            other.DateOccurred = dated;
            // Changing the terms on the invoice itself overrides the customer's 30 days for this
            // sale only.
            other.CreditTerms.PaymentType = API.ValueObjects.TermsPaymentType.DayOfMonthAfterEOM;
            other.CreditTerms.NumberOfDaysForBalanceDue = 15;
            // The due date is the 15th of the invoice's month moved one month on, so an invoice
            // dated in month M, even after the 15th, falls due on the 15th of month M+1; it is
            // checked before saving and again after reloading.
            Assert.Equal(new System.DateTime(dated.Year, dated.Month, 15).AddMonths(1), other.DueDate);
            Save(otherContext, other);
            Assert.Equal(new System.DateTime(dated.Year, dated.Month, 15).AddMonths(1), Reload(companyFile, otherContext.SavedSaleId).DueDate);
        }
        /// <summary>
        /// A stocked item that sells at the price with the tax code, with the quantity on hand
        /// taken in at the unit cost.
        /// </summary>
        internal static int StockedItem(IUICompanyFile companyFile, string number, decimal price, string taxCode, decimal onHand, decimal unitCost)
        {
            // The company file's loader has filled the item lookups when the file was opened.
            companyFile.RefreshCache(new[] { SetType.SoldItem, SetType.SoldItemPriceMatrixLine, SetType.PurchasedItem });
            // This item context is used only to bind the tax codes set on the new item.
            var codeContext = companyFile.GetNewContext(UIViewType.Item);
            // The number passed in serves as both the item's number and its name.
            var itemId = InventoryTests.NewItem(companyFile, number, number, item =>
            {
                item.SoldItem.BaseSellingPrice = price;
                item.SoldItem.SellTaxCode = TaxCode(companyFile, codeContext, taxCode);
                // The same tax code is used for selling and buying.
                item.PurchasedItem.BuyTaxCode = TaxCode(companyFile, codeContext, taxCode);
            });
            // The stock comes in at the unit cost, so the item starts worth onHand x unitCost: 40
            // x 4.80 = 192.00 for the mug used in these facts.
            InventoryTests.Adjust(companyFile, itemId, onHand, unitCost);
            return itemId;
        }

        /// <summary>
        /// Adds an item line as a user does: the item first, then the quantity.
        /// </summary>
        internal static UISaleEventItemLine AddItem(UISaleEvent invoice, int itemId, decimal quantity)
        {
            invoice.Lines.AddNew();
            // The cast throws unless the invoice is already in the item layout, so callers set
            // LayoutType.Item before calling this.
            var line = (UISaleEventItemLine)invoice.Lines.Last();
            // Setting the item fills the line's unit price and tax code from the item's selling
            // price and sell tax code; the quantity set next multiplies that price.
            line.Item = line.BuildLookup<UIItemLookup, IItemLookup>(itemId);
            line.UnitCount = quantity;
            return line;
        }

        [Fact]
        public void ItemInvoiceTakesTheItemsPriceAndTaxAndItsUnitsLeaveTheStock()
        {
            var companyFile = Start.SignIn("ItemInvoice");
            var customer = Customer(companyFile, "Harbour Traders");
            // The mug comes in as 40 at 4.80 (192.00) with GST, and the jar next as 60 at 2.10
            // (126.00) with no tax.
            var mug = StockedItem(companyFile, "MUG-12", 14.50m, "GST", 40m, 4.80m);
            var jar = StockedItem(companyFile, "JAR-03", 7.25m, "FRE", 60m, 2.10m);
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = NewInvoice(companyFile, context, customer);
            // The layout is set after NewInvoice, which added no lines, and before AddItem, which
            // needs item lines.
            invoice.EnterSalesLayoutType = LayoutType.Item;
            var mugLine = AddItem(invoice, mug, 6m);
            var jarLine = AddItem(invoice, jar, 10m);

            // 6 x 14.50 = 87.00 with 8.70 GST, 10 x 7.25 = 72.50 free of tax.
            Assert.Equal(14.50m, mugLine.UnitAmount);
            Assert.Equal("FRE", jarLine.TaxCode.Code);
            // The subtotal is 87.00 + 72.50 = 159.50, and the tax is 10% of the mug line only.
            Assert.Equal(159.50m, invoice.SubTotal);
            Assert.Equal(8.70m, invoice.TaxTotal);
            Assert.Equal(168.20m, invoice.Amount.Value);
            // With the check on, saving lists in BackOrderList each item the sale would leave
            // short; 6 of 40 and 10 of 60 leave none short.
            context.IsCheckNegativeInventory = true;
            Save(context, invoice);
            Assert.Empty(context.BackOrderList);

            var saved = Reload(companyFile, context.SavedSaleId);
            Assert.Equal(new[] { 6m, 10m }, saved.Lines.OfType<UISaleEventItemLine>().Select(l => l.UnitCount));
            Assert.Equal(168.20m, saved.Amount.Value);

            // What is left is valued at the cost it came in at: 34 x 4.80 and 50 x 2.10.
            var mugItem = InventoryTests.LoadItem(companyFile, mug);
            // OnHand is a double, so the expected count is written as a double.
            Assert.Equal(34d, mugItem.OnHand);
            // CurrentValue is a string formatted as currency in the thread's culture, so the
            // expected value is formatted the same way.
            Assert.Equal(string.Format("{0:c2}", 163.20m), mugItem.CurrentValue);
            var jarItem = InventoryTests.LoadItem(companyFile, jar);
            Assert.Equal(50d, jarItem.OnHand);
            Assert.Equal(string.Format("{0:c2}", 105.00m), jarItem.CurrentValue);

            // Selling more than is left names the item short of stock.
            var shortContext = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var tooMany = NewInvoice(companyFile, shortContext, customer);
            tooMany.EnterSalesLayoutType = LayoutType.Item;
            // Only 34 mugs are left, so 36 is 2 too many.
            AddItem(tooMany, mug, 36m);
            shortContext.IsCheckNegativeInventory = true;
            // The save goes through even though stock runs short: the value read below is for -2
            // on hand.
            Save(shortContext, tooMany);
            // The one item short of stock is listed with the number of units missing, 36 - 34 = 2.
            var backOrder = shortContext.BackOrderList.Single();
            Assert.Equal("MUG-12", backOrder.ItemNumber);
            Assert.Equal(2m, backOrder.Quantity);
            // A radio group picks Buy, then unchecks the other options.
            var choice = new UIBackOrderList(backOrder) { BuyThis = true, BuildThis = false, BackOrderThis = false };
            Assert.Equal(BackOrderListAction.Buy, choice.Action);

            // At -2 on hand worth -9.60, 3 more go at 4.80 each: 14.40 to cost of sales, -24.00 left.
            Assert.Equal(string.Format("{0:c2}", -9.60m), InventoryTests.LoadItem(companyFile, mug).CurrentValue);
            // The net of that account's journal rows is taken before the next sale, so only the
            // cost that sale adds is compared afterwards.
            var costOfSales = CrossPartTests.BalancesTheJournalRowsNetTo(companyFile)["5-1000"];
            var moreContext = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var more = NewInvoice(companyFile, moreContext, customer);
            more.EnterSalesLayoutType = LayoutType.Item;
            // Three more take the count from -2 to -5: -5 x 4.80 = -24.00, with 3 x 4.80 = 14.40
            // to the cost account.
            AddItem(more, mug, 3m);
            // This context never turns on the stock check, so the short sale is saved without a
            // back order list being made.
            Save(moreContext, more);
            Assert.Equal(string.Format("{0:c2}", -24.00m), InventoryTests.LoadItem(companyFile, mug).CurrentValue);
            Assert.Equal(costOfSales + 14.40m, CrossPartTests.BalancesTheJournalRowsNetTo(companyFile)["5-1000"]);
        }

        [Fact]
        public void AForeignItemTotalTypedOnATimeLayoutSetsItsUsdPriceAndThatPriceConverted()
        {
            var companyFile = Start.SignIn("ForeignItemTotal");
            var customer = Customer(companyFile, "Harbour Traders");
            // The item sells with FRE, so no tax enters the foreign figures.
            var mug = StockedItem(companyFile, "MUG-12", 14.50m, "FRE", 40m, 4.80m);
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = NewInvoice(companyFile, context, customer);
            invoice.EnterSalesLayoutType = LayoutType.Item;
            invoice.ForeignCurrencyId = CurrencyId(companyFile, "USD");
            // A foreign amount divided by this rate gives the local one: 62.00 USD / 0.62 = 100.00
            // here.
            invoice.CurrencyExchangeRate = 0.62m;
            // The line is added in the item layout, so it is an item line; the layout then changes
            // to Time while the line keeps its type.
            var line = AddItem(invoice, mug, 2m);
            invoice.EnterSalesLayoutType = LayoutType.Time;

            // 62.00 USD typed for 2 is 31.00 USD each, 50.00 here at 0.62; the sale is 100.00 here.
            line.ItemTotalForeign = 62.00m;
            Assert.Equal((31.00m, 50.00m), (line.UnitAmountForeign, line.UnitAmount));
            Save(context, invoice);
            var saved = Reload(companyFile, context.SavedSaleId);
            // The stored sale keeps both totals, 62.00 USD and 100.00 here, with no tax on either.
            Assert.Equal((62.00m, 100.00m), (saved.AmountForeign, saved.Amount.Value));
            Assert.Equal(31.00m, saved.Lines.OfType<UISaleEventItemLine>().Single().UnitAmountForeign);
        }

        [Fact]
        public void HoursOnATimeBillingLineAreBilledAsTheyAreStoredToTwoPlaces()
        {
            var companyFile = Start.SignIn("TimeLineHours");
            var customer = Customer(companyFile, "Harbour Traders");
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = NewInvoice(companyFile, context, customer);
            // The time billing layout makes lines of the time billing kind, which the cast below
            // needs.
            invoice.EnterSalesLayoutType = LayoutType.TimeBilling;
            invoice.Lines.AddNew();
            var line = (UISaleEventTimeBillingLine)invoice.Lines.Last();
            // The rate is set before the hours, so the amount is worked out when the hours come
            // in.
            line.UnitAmount = 80m;

            // 1.255 hours are kept as 1.26, and 1.26 at 80.00 is 100.80.
            line.UnitCount = 1.255m;
            // The amount follows the stored 1.26, not the 1.255 typed: 1.255 x 80 would be 100.40,
            // while 1.26 x 80 is 100.80.
            Assert.Equal((1.26m, 100.80m), (line.UnitCount, line.Amount));
            Assert.Equal(100.80m, invoice.SubTotal);
        }

        [Fact]
        public void ANewSaleTakesTheItemsPriceAsEditedAfterAnEarlierSale()
        {
            var companyFile = Start.SignIn("EditedItem");
            var customer = Customer(companyFile, "Harbour Traders");
            var mug = StockedItem(companyFile, "MUG-12", 14.50m, "GST", 40m, 4.80m);
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = NewInvoice(companyFile, context, customer);
            invoice.EnterSalesLayoutType = LayoutType.Item;
            // Adding the item fills the unit price from the item's selling price at that moment.
            Assert.Equal(14.50m, AddItem(invoice, mug, 1m).UnitAmount);

            // EditItem saves the new price and reports whether the item was changed.
            Assert.True(InventoryTests.EditItem(companyFile, mug, item => item.SoldItem.BaseSellingPrice = 15.90m).HasBeenEdited);
            // A new context is used for the next sale; its line picks up the edited 15.90.
            var nextContext = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var next = NewInvoice(companyFile, nextContext, customer);
            next.EnterSalesLayoutType = LayoutType.Item;
            Assert.Equal(15.90m, AddItem(next, mug, 1m).UnitAmount);
        }

        [Fact]
        public void TaxOnAnItemTaxedOnItsSellingPriceIsWorkedOutOnThatPrice()
        {
            var companyFile = Start.SignIn("TaxBasis");
            var customer = Customer(companyFile, "Harbour Traders");
            // The caches are refreshed before NewItem as StockedItem does; the purchased item set
            // is left out since no buy tax code is set here.
            companyFile.RefreshCache(new[] { SetType.SoldItem, SetType.SoldItemPriceMatrixLine });
            var codeContext = companyFile.GetNewContext(UIViewType.Item);
            var mug = InventoryTests.NewItem(companyFile, "MUG-12", "Mug", item =>
            {
                item.SoldItem.BaseSellingPrice = 14.50m;
                item.SoldItem.SellTaxCode = TaxCode(companyFile, codeContext, "GST");
                // With the tax basis on price level 0, the tax follows the item's price rather
                // than the price typed on the line.
                item.SoldItem.TaxBasisPriceLevelId = 0;
            });

            // Sold at 12.00, the tax is still 10% of 6 x 14.50.
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = NewInvoice(companyFile, context, customer);
            invoice.EnterSalesLayoutType = LayoutType.Item;
            var line = AddItem(invoice, mug, 6m);
            // The typed price lowers the subtotal to 6 x 12.00 = 72.00, but the GST stays at 10%
            // of 6 x 14.50 = 87.00, which is 8.70.
            line.UnitAmount = 12.00m;
            Assert.Equal(72.00m, invoice.SubTotal);
            Assert.Equal(8.70m, invoice.TaxTotal);
            Save(context, invoice);

            var saved = Reload(companyFile, context.SavedSaleId);
            // The stored total is 72.00 + 8.70 = 80.70.
            Assert.Equal(80.70m, saved.Amount.Value);
        }

        [Fact]
        public void FreightOnAnInvoiceGoesToTheFreightLinkedAccountWithItsTax()
        {
            var companyFile = Start.SignIn("SaleFreight");
            var customer = Customer(companyFile, "Harbour Traders");
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = NewInvoice(companyFile, context, customer, (100m, "GST"));
            // The freight line is made before freight is entered; the second half of this fact
            // makes it after the tax code is chosen instead.
            invoice.MakeFreightLine(null);
            invoice.FreightTaxCode = TaxCode(companyFile, context, "GST");
            invoice.Freight = 10m;
            // 100 + 10 GST, and 10 freight + 1 GST.
            Assert.Equal(121m, invoice.Amount.Value);
            Save(context, invoice);

            var saved = Reload(companyFile, context.SavedSaleId);
            // The freight and the total with both taxes survive saving and reloading.
            Assert.Equal(10m, saved.Freight);
            Assert.Equal(121m, saved.Amount.Value);
            // The freight line's account is chosen by the program, and it is the account named
            // Freight Collected.
            Assert.Equal(Account(companyFile, context, "Freight Collected").Id, saved.FreightLine.BusinessObject.AccountId);

            // A freight tax code chosen before the freight line is made is kept on it.
            context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            invoice = NewInvoice(companyFile, context, customer, (100m, "GST"));
            invoice.FreightTaxCode = TaxCode(companyFile, context, "GST");
            invoice.MakeFreightLine(null);
            invoice.Freight = 10m;
            // The 121 shows the GST chosen before MakeFreightLine was applied to the 10 freight.
            Assert.Equal(121m, invoice.Amount.Value);
        }

        /// <summary>
        /// The foreign currency of the code, from the currency list screen, so none is cached.
        /// </summary>
        internal static int CurrencyId(IUICompanyFile companyFile, string code)
        {
            // The currency list context is disposed once read; Single throws unless exactly one
            // currency has the code.
            using (var currencies = (CurrencyListContext)companyFile.GetNewContext(UIViewType.CurrencyList))
            {
                return currencies.GetContainerObject().Currencies.Single(c => c.Code == code).Id;
            }
        }

        [Fact]
        public void AForeignInvoiceShowsItsTotalsInItsCurrency()
        {
            var companyFile = Start.SignIn("ForeignInvoice");
            var customer = Customer(companyFile, "Harbour Traders");
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            // The invoice is made without lines so InUsd can add them in USD after the currency is
            // set.
            var invoice = NewInvoice(companyFile, context, customer);
            // InUsd captures the variable context rather than its value at this point, so each
            // call binds accounts and tax codes to whatever context the variable holds when it
            // runs; later parts reassign it before calling InUsd again.
            void InUsd(UISaleEvent sale, decimal rate, params (decimal Amount, string Code)[] lines)
            {
                // The currency and rate are set before any line is added, so each line's local
                // amount is worked out from its USD amount.
                sale.ForeignCurrencyId = CurrencyId(companyFile, "USD");
                sale.CurrencyExchangeRate = rate;
                foreach (var (amount, code) in lines)
                {
                    sale.Lines.AddNew();
                    var line = (UISaleEventLine)sale.Lines.Last();
                    line.Account = Account(companyFile, context, "Sales");
                    line.TaxCode = TaxCode(companyFile, context, code);
                    // The foreign amount is set last, after the account and tax code, so the
                    // line's tax is worked out from it.
                    line.AmountForeign = amount;
                }
            }
            // 80.00 USD untaxed and 100.00 USD with GST give 180.00 USD before tax, 10.00 USD of
            // tax and 190.00 USD in all.
            InUsd(invoice, 0.62m, (80.00m, "FRE"), (100.00m, "GST"));

            // 180.00 USD at 0.62 to the dollar is 290.32 here, and its 10.00 USD GST 16.13.
            Assert.Equal(10.00m, invoice.TaxTotalForeign);
            Assert.Equal(16.13m, invoice.TaxTotal);
            // Converted at 0.62: 180.00 is 290.32, 10.00 is 16.13, and 290.32 + 16.13 = 306.45,
            // the same as 190.00 / 0.62.
            Assert.Equal(306.45m, invoice.Amount.Value);
            Assert.Equal(306.45m, invoice.BalanceDue);
            Assert.Equal(190.00m, invoice.AmountForeign);
            Assert.Equal(190.00m, invoice.BalanceDueForeign);
            // Ticked tax inclusive, 110.00 USD entered on the GST line is split in USD (100.00 and
            // 10.00 GST) before it is converted, so the totals stay.
            invoice.IsTaxInclusive = true;
            ((UISaleEventLine)invoice.Lines.Last()).AmountForeign = 110.00m;
            // Every total is unchanged, because 110.00 USD tax inclusive on a GST line is the
            // 100.00 USD plus 10.00 USD GST entered before.
            Assert.Equal((10.00m, 16.13m, 306.45m, 190.00m), (invoice.TaxTotalForeign, invoice.TaxTotal, invoice.Amount.Value, invoice.AmountForeign));
            Save(context, invoice);

            var saved = Reload(companyFile, context.SavedSaleId);
            Assert.Equal(306.45m, saved.Amount.Value);
            Assert.Equal(190.00m, saved.AmountForeign);
            Assert.Equal(190.00m, saved.BalanceDueForeign);
            // Each account's balance is the local amount posted: 306.45 to Trade Debtors, 16.13 to
            // GST Collected and 290.32 to Sales; these are the first postings to them in this
            // file.
            Assert.Equal(new[] { 306.45m, 16.13m, 290.32m }, AccountsTests.Balances(companyFile, new[] { "Trade Debtors", "GST Collected", "Sales" }.Select(a => BankingTests.AccountId(companyFile, a)).ToArray()));
            Assert.Equal("Total Amount (USD):", saved.TotalAmountLabel);
            // The sale's own amount, finding USD through the currency service, shows its USD figure
            // in a culture of USD, not the user's.
            var userCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
            try
            {
                // Formatting uses a null provider under fr-FR; the expected dollar form shows that
                // the object GetProjectedAmount returns is formatted by the sale's currency, not
                // by the thread's culture.
                Assert.Equal("$190.00", ((UISummaryAmount)saved.Amount).GetProjectedAmount(saved.AmountForeign.Value).ToString("C", null));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = userCulture;
            }

            // A payment in USD lists the invoice at what it owes in USD; 100.00 USD (161.29 here)
            // applied to it leaves 90.00 USD owing.
            var payment = NewPayment(companyFile, customer, out var paying);
            payment.ForeignCurrencyId = invoice.ForeignCurrencyId;
            payment.CurrencyExchangeRate = 0.62m;
            // The customer has one open invoice, so the payment shows one line.
            var paid = payment.Lines.Single();
            Assert.Equal(190.00m, paid.TotalDueForeign);
            Assert.Equal(306.45m, paid.TotalDue);
            payment.AmountReceivedForeign = 100.00m;
            paid.AppliedAmountForeign = 100.00m;
            // Applying 100.00 USD at 0.62 applies 100.00 / 0.62 = 161.29 here.
            Assert.Equal(161.29m, paid.AppliedAmount);
            paying.ProcessContainerObject();
            // What is owed in USD drops by the 100.00 applied, from 190.00 to 90.00, both on the
            // invoice and on the next payment's line.
            Assert.Equal(90.00m, Reload(companyFile, context.SavedSaleId).BalanceDueForeign);
            Assert.Equal(90.00m, NewPayment(companyFile, customer, out _).Lines.Single().TotalDueForeign);
            // A finance charge of 10.00 USD (16.13 here) on a USD payment is kept, so 100.00 USD
            // received balances the 90.00 USD applied.
            var charged = NewPayment(companyFile, customer, out _);
            charged.ForeignCurrencyId = invoice.ForeignCurrencyId;
            charged.CurrencyExchangeRate = 0.62m;
            charged.AmountReceivedForeign = 100.00m;
            charged.Lines.Single().AppliedAmountForeign = 90.00m;
            charged.FinanceChargeProxy = 10.00m;
            // 100.00 USD received balances 90.00 applied plus 10.00 of finance charge, so nothing
            // is out of balance; the charge is 10.00 / 0.62 = 16.13 here.
            Assert.Equal((10.00m, 16.13m, 0m), (charged.FinanceChargeForeign, charged.FinanceCharge, charged.OutOfBalanceForeign));

            // 157.83 USD with 15.78 GST and 41.20 USD at 0.73 is 214.81 USD, 294.26 here: stored
            // and posted so, not as its lines converted each (216.21, 21.62 and 56.44), and paid
            // with 214.81 USD it leaves nothing open.
            var debtors = BankingTests.AccountId(companyFile, "Trade Debtors");
            // The Trade Debtors balance is kept so the second invoice and its payment can be
            // checked by the change they make.
            var owed = AccountsTests.Balances(companyFile, debtors).Single();
            context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var second = NewInvoice(companyFile, context, customer);
            InUsd(second, 0.73m, (157.83m, "GST"), (41.20m, "FRE"));
            // The GST is 10% of 157.83, rounded to 15.78, so the invoice is 157.83 + 15.78 + 41.20
            // = 214.81 USD, and 214.81 / 0.73 = 294.26; converting each line and adding would give
            // 216.21 + 21.62 + 56.44 = 294.27.
            Assert.Equal((214.81m, 294.26m), (second.BalanceDueForeign, second.BalanceDue));
            Save(context, second);
            Assert.Equal(294.26m, Reload(companyFile, context.SavedSaleId).Amount.Value);
            Assert.Equal(owed + 294.26m, AccountsTests.Balances(companyFile, debtors).Single());
            payment = NewPayment(companyFile, customer, out paying);
            payment.ForeignCurrencyId = invoice.ForeignCurrencyId;
            payment.CurrencyExchangeRate = 0.73m;
            payment.AmountReceivedForeign = 214.81m;
            // The first invoice still owes 90.00 USD, so the payment lists two lines and the one
            // owing 214.81 USD is picked by its amount.
            payment.Lines.Single(l => l.TotalDueForeign == 214.81m).AppliedAmountForeign = 214.81m;
            paying.ProcessContainerObject();
            // Paying the second invoice in full takes Trade Debtors back to what it was before
            // that invoice.
            Assert.Equal(owed, AccountsTests.Balances(companyFile, debtors).Single());
            var row = Row(companyFile, customer, Reload(companyFile, context.SavedSaleId).EventId);
            Assert.Equal((0m, SaleRegisterStatus.Closed), (row.BalanceDue, row.Status));

            // 400.00 USD at 0.64 (625.00 here) paid in full at 0.80 (500.00) closes in both
            // currencies: Trade Debtors takes its 625.00, the bank 500.00 and the gain/loss
            // account the 125.00 lost, which its register row shows.
            var accounts = new[] { "Trade Debtors", "Cheque Account", "Currency Gains/Losses" }.Select(a => BankingTests.AccountId(companyFile, a)).ToArray();
            decimal[] before = null;
            // PayInUsd saves an invoice in USD at 0.64, keeps the three balances in before, and
            // builds a full payment into the Cheque Account at 0.64 before moving the rate; it
            // leaves the outer context, payment and paying on the new objects, and the caller
            // saves the payment through paying.
            IUIReceivePaymentEventLine PayInUsd(decimal amount, decimal rate)
            {
                context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
                var sale = NewInvoice(companyFile, context, customer);
                InUsd(sale, 0.64m, (amount, "FRE"));
                Save(context, sale);
                before = AccountsTests.Balances(companyFile, accounts);
                payment = NewPayment(companyFile, customer, out paying);
                payment.Account = Account(companyFile, paying, "Cheque Account");
                // The currency is set here through its lookup rather than through
                // ForeignCurrencyId.
                payment.CurrencyLookup = payment.BuildLookup<UICurrencyLookup, ICurrencyLookup>(invoice.ForeignCurrencyId);
                payment.CurrencyExchangeRate = 0.64m;
                payment.AmountReceivedForeign = amount;
                // Earlier invoices may still be open, so the line is picked by what it owes in
                // USD.
                var line = payment.Lines.Single(l => l.TotalDueForeign == amount);
                line.AppliedAmountForeign = amount;
                // A new rate revalues the line applied.
                payment.CurrencyExchangeRate = rate;
                return line;
            }
            // Revalued at 0.80, the 400.00 USD applied is worth 400.00 / 0.80 = 500.00 here.
            Assert.Equal(500.00m, PayInUsd(400.00m, 0.80m).AppliedAmount);
            paying.ProcessContainerObject();
            // Trade Debtors drops by 400.00 / 0.64 = 625.00, the bank gains 500.00, and the 625.00
            // - 500.00 = 125.00 left over goes to the gain/loss account.
            Assert.Equal(new[] { -625.00m, 500.00m, 125.00m }, AccountsTests.Balances(companyFile, accounts).Zip(before, (after, was) => after - was));
            row = Row(companyFile, customer, Reload(companyFile, context.SavedSaleId).EventId);
            Assert.Equal((0m, 0m, SaleRegisterStatus.Closed, 125.00m), (row.BalanceDue, row.BalanceDueForeign, row.Status, row.GainLossAmount));
            // Its reversal (-400.00 USD, -500.00 here) reopens the invoice at 400.00 USD, 625.00
            // here: Trade Debtors +625.00, the bank -500.00 and the gain/loss account -125.00.
            var after = AccountsTests.Balances(companyFile, accounts);
            // Saves a reversal of the payment with that id; unlike Save it adds no handler for
            // validation messages.
            void Reverse(int paymentId)
            {
                var reversing = (ReceivePaymentContext)companyFile.GetNewContext(UIViewType.ReceivePayment);
                var reversal = new UIReceivePaymentEvent(reversing.GetReversalContainerObject(paymentId).ReceivePayment);
                reversal.SetContext(reversing);
                reversing.SetContainerContents += args => ((ReceivePaymentContainer)args.Container).ReceivePayment = reversal.BusinessObject;
                reversing.ProcessContainerObject();
            }
            // The payment reversed is the last one saved through paying, the one made in PayInUsd.
            Reverse(paying.SavedReceivePaymentId.Value);
            Assert.Equal((400.00m, 625.00m), (Reload(companyFile, context.SavedSaleId).BalanceDueForeign, Reload(companyFile, context.SavedSaleId).BalanceDue));
            Assert.Equal(new[] { 625.00m, -500.00m, -125.00m }, AccountsTests.Balances(companyFile, accounts).Zip(after, (now, was) => now - was));
            // 220.00 USD at 0.64 (343.75) paid at 0.55 (400.00) pays no more than its 220.00 USD
            // and is taken, with a gain of 56.25.
            Assert.Equal(400.00m, PayInUsd(220.00m, 0.55m).AppliedAmount);
            paying.ProcessContainerObject();
            // Zip compares with the balances PayInUsd took after this invoice was saved: Trade
            // Debtors -343.75, the bank +400.00, and 343.75 - 400.00 = -56.25 to gain/loss.
            Assert.Equal(new[] { -343.75m, 400.00m, -56.25m }, AccountsTests.Balances(companyFile, accounts).Zip(before, (after, was) => after - was));

            // 200.04 USD at 0.80 (250.05 here) paid 100.02 USD at 0.80 twice: the first applies
            // 125.03, the second the 125.02 still owed (0.01 to gain/loss). Both reversed, latest
            // first, take back just what they applied: the invoice owes 200.04 USD, 250.05 again,
            // on its screen and its register row, and the accounts stand where they stood.
            context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var halves = NewInvoice(companyFile, context, customer);
            // 200.04 USD at 0.80 is 250.05 here.
            InUsd(halves, 0.80m, (200.04m, "FRE"));
            Save(context, halves);
            before = AccountsTests.Balances(companyFile, accounts);
            var number = Reload(companyFile, context.SavedSaleId).EventId;
            var payments = new List<int>();
            for (var i = 0; i < 2; i++)
            {
                payment = NewPayment(companyFile, customer, out paying);
                payment.Account = Account(companyFile, paying, "Cheque Account");
                payment.CurrencyLookup = payment.BuildLookup<UICurrencyLookup, ICurrencyLookup>(invoice.ForeignCurrencyId);
                payment.CurrencyExchangeRate = 0.80m;
                payment.AmountReceivedForeign = 100.02m;
                // Other invoices of this customer are open by now, so the line is picked by this
                // invoice's number.
                payment.Lines.Single(l => l.LinkedInvoiceNumber == number).AppliedAmountForeign = 100.02m;
                paying.ProcessContainerObject();
                // Each new id goes to the front, so the list ends with the latest payment first
                // and ForEach reverses them latest first.
                payments.Insert(0, paying.SavedReceivePaymentId.Value);
            }
            // 100.02 / 0.80 = 125.025, applied as 125.03; the second applies 250.05 - 125.03 =
            // 125.02, so the bank gains 125.03 twice (250.06), Trade Debtors drops 250.05 and the
            // 0.01 difference goes to gain/loss.
            Assert.Equal(new[] { -250.05m, 250.06m, -0.01m }, AccountsTests.Balances(companyFile, accounts).Zip(before, (now, was) => now - was));
            payments.ForEach(Reverse);
            row = Row(companyFile, customer, number);
            Assert.Equal((200.04m, 250.05m, 200.04m, 250.05m), (Reload(companyFile, context.SavedSaleId).BalanceDueForeign, Reload(companyFile, context.SavedSaleId).BalanceDue, row.BalanceDueForeign, row.BalanceDue));
            // After both reversals every account is back to its balance from before the two
            // payments.
            Assert.Equal(before, AccountsTests.Balances(companyFile, accounts));
        }

        [Fact]
        public void SalesRegisterListsTheCustomersSavedInvoicesWithTheirBalance()
        {
            var companyFile = Start.SignIn("SalesRegister");
            var harbour = Customer(companyFile, "Harbour Traders");
            var island = Customer(companyFile, "Island Foods");
            // Saved in this order the invoices are numbered 00000001 and 00000003 for the first
            // customer and 00000002 for the second.
            foreach (var (customer, amount) in new[] { (harbour, 100m), (island, 30m), (harbour, 20m) })
            {
                SaveInvoice(companyFile, customer, (amount, "GST"));
            }

            using (var register = (SalesRegisterContext)companyFile.GetNewContext(UIViewType.SalesRegister))
            {
                // The register is filtered to the first customer only; the two null filters are
                // left unset.
                var rows = register.GetAllSaleRegisterSummary(harbour, null, null).SaleRegisterSummaries.Select(r => new UISaleRegister(r)).ToList();
                Assert.Equal(new[] { "00000001", "00000003" }, rows.Select(r => r.EventId));
                // Each row's balance is its amount with 10% GST: 100 gives 110 and 20 gives 22.
                Assert.Equal(new[] { 110m, 22m }, rows.Select(r => r.BalanceDue));
                Assert.All(rows, r => Assert.Equal("Invoice", r.SaleType));
                Assert.All(rows, r => Assert.Equal("Harbour Traders", r.CustomerName));
            }

            // A USD invoice of 1,000.00 and 234.50 at 0.62 is listed as foreign, at 1,234.50 USD
            // (1,991.13 here); the local one is not.
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = NewInvoice(companyFile, context, island);
            invoice.ForeignCurrencyId = CurrencyId(companyFile, "USD");
            invoice.CurrencyExchangeRate = 0.62m;
            foreach (var amount in new[] { 1000.00m, 234.50m })
            {
                invoice.Lines.AddNew();
                var line = (UISaleEventLine)invoice.Lines.Last();
                line.Account = Account(companyFile, context, "Sales");
                line.TaxCode = TaxCode(companyFile, context, "FRE");
                line.AmountForeign = amount;
            }
            Save(context, invoice);
            using (var register = (SalesRegisterContext)companyFile.GetNewContext(UIViewType.SalesRegister))
            {
                var rows = register.GetAllSaleRegisterSummary(island, null, null).SaleRegisterSummaries.Select(r => new UISaleRegister(r)).ToList();
                // The local 30 invoice of the second customer shows 33 with GST and no foreign
                // figures; the USD one shows 1,234.50 USD and 1,234.50 / 0.62 = 1,991.13 here.
                Assert.Equal(new (bool, decimal?, string, decimal)[] { (false, null, null, 33m), (true, 1234.50m, "USD", 1991.13m) }, rows.Select(r => (r.IsForeignSale, r.AmountForeign, r.ForeignCurrencyCode, r.Amount.Value)));
            }
        }

        /// <summary>
        /// Returns the register row of the customer's sale with that number; Single throws unless
        /// exactly one matches, and the register context is disposed before the row is returned.
        /// </summary>
        private static ISaleRegisterSummary Row(IUICompanyFile companyFile, int customer, string number)
        {
            using (var register = (SalesRegisterContext)companyFile.GetNewContext(UIViewType.SalesRegister))
            {
                return register.GetAllSaleRegisterSummary(customer, null, null).SaleRegisterSummaries.Single(r => r.EventId == number);
            }
        }

        /// <summary>
        /// A new payment from the customer on the receive payments screen, to save through the context.
        /// </summary>
        internal static UIReceivePaymentEvent NewPayment(IUICompanyFile companyFile, int customer, out ReceivePaymentContext context)
        {
            // The new container for the card lists the customer's open sales as lines, each of
            // which can have an amount applied.
            context = (ReceivePaymentContext)companyFile.GetNewContext(UIViewType.ReceivePayment);
            var payment = new UIReceivePaymentEvent(context.GetNewContainerObjectForCard(customer).ReceivePayment);
            payment.SetContext(context);
            // Unlike Save, nothing is processed here; the caller sets amounts and then calls
            // ProcessContainerObject on the context passed out.
            context.SetContainerContents += args => ((ReceivePaymentContainer)args.Container).ReceivePayment = payment.BusinessObject;
            // These handlers stay on the context, so a handler a fact adds later runs alongside
            // them.
            context.ProcessValidationMessages += args => args.Proceed = false;
            return payment;
        }

        [Fact]
        public void ReceivedPaymentPaysTheChosenInvoicesButNotBeyondWhatTheyOwe()
        {
            var companyFile = Start.SignIn("ReceivePayment");
            var customer = Customer(companyFile, "Harbour Traders");
            // The two invoices owe 110 and 55 with GST.
            foreach (var amount in new[] { 100m, 50m })
            {
                SaveInvoice(companyFile, customer, (amount, "GST"));
            }

            // The payment shows a line for each open invoice; paying the first in full closes it.
            var payment = NewPayment(companyFile, customer, out var context);
            Assert.Equal(new[] { "00000001", "00000002" }, payment.Lines.Select(l => l.LinkedInvoiceNumber));
            payment.AmountReceived = 110m;
            payment.Lines.First().AppliedAmount = 110m;
            // Out of balance is what was received less what was applied, 110 - 110 = 0.
            Assert.Equal(0m, payment.OutOfBalance);
            context.ProcessContainerObject();
            Assert.NotNull(context.SavedReceivePaymentId);
            Assert.Equal(0m, Row(companyFile, customer, "00000001").BalanceDue);
            Assert.Equal(SaleRegisterStatus.Closed, Row(companyFile, customer, "00000001").Status);

            // Only the second invoice is still open; paying more than it owes, or no invoice at all, is
            // refused by the service and saves nothing. The screen is told on the line's applied amount
            // and nothing is reported saved.
            var overpaid = NewPayment(companyFile, customer, out var overpaidContext);
            Assert.Equal(new[] { "00000002" }, overpaid.Lines.Select(l => l.LinkedInvoiceNumber));
            // 60 applied is 5 more than the 55 the invoice owes; no amount received is set.
            overpaid.Lines.Single().AppliedAmount = 60m;
            IList<IUIValidationResult> messages = null;
            // This handler keeps the messages so they can be checked, and successes counts every
            // report of a successful save.
            overpaidContext.ProcessValidationMessages += args => messages = args.ValidationMessages;
            var successes = 0;
            overpaidContext.ProcessContainerSuccess += args => successes++;
            Assert.Throws<HuxleyUIException>(() => overpaidContext.ProcessContainerObject());
            Assert.Equal(0, successes);
            var message = Assert.Single(messages);
            Assert.IsType<UIReceivePaymentToSaleEventLine>(message.UIObject);
            Assert.Equal(nameof(UIReceivePaymentToSaleEventLine.AppliedAmount), message.PropertyName);
            // The message carries the out-of-range rule code on the line's AppliedAmount.
            Assert.Equal((int)StandIn.RuleCode.OutOfRange, message.PrimaryCode);
            Assert.Null(overpaidContext.SavedReceivePaymentId);
            var none = NewPayment(companyFile, customer, out var noneContext);
            none.AmountReceived = 10m;
            // A payment with an amount received but nothing applied to any line is refused too.
            Assert.Throws<HuxleyUIException>(() => noneContext.ProcessContainerObject());
            Assert.Null(noneContext.SavedReceivePaymentId);
            // Neither refused payment changed what the second invoice owes.
            Assert.Equal(55m, Row(companyFile, customer, "00000002").BalanceDue);
        }

        [Fact]
        public void ADepositOnASaleOrderIsTakenOffWhatTheOrderOwes()
        {
            var companyFile = Start.SignIn("OrderDeposit");
            var customer = Customer(companyFile, "Harbour Traders");
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            // The context is set to the order form before the order container is asked for.
            context.SaleFormType = EnterSalesFormType.Order;
            // The order is wrapped in the payment-capable order facade, so it can be listed and
            // paid on a receive payment screen.
            var order = new UISaleOrderPayment(context.GetCompositeObjectNewSaleOrderContainer(null).SaleOrder);
            order.SetContext(context);
            order.Card = order.BuildLookup<UICardLookup, ICardLookup>(customer);
            order.Lines.AddNew();
            var line = (UISaleOrderLine)order.Lines.Last();
            line.Account = Account(companyFile, context, "Sales");
            line.Amount = 200m;
            line.TaxCode = TaxCode(companyFile, context, "GST");
            // Saving here adds no validation-message handler, unlike Save.
            context.SetContainerContents += args => ((SaleOrderContainer)args.Container).SaleOrder = order.BusinessObject;
            context.ProcessContainerObject();

            // The payment lists the order at 220.00; 50.00 of it is paid as a deposit.
            var payment = NewPayment(companyFile, customer, out var paying);
            var deposit = payment.Lines.Single();
            // The order appears as a payment line of the order type, not as an invoice.
            Assert.Equal(Presentation.API.PresentationEntities.SaleRegisterType.Order, deposit.LineType);
            payment.AmountReceived = 50m;
            deposit.AppliedAmount = 50m;
            paying.ProcessContainerObject();

            // After the deposit, the order shows 220 - 50 = 170 on the next payment and in the
            // register.
            Assert.Equal(170m, NewPayment(companyFile, customer, out _).Lines.Single().SaleAmount);
            Assert.Equal(170m, new UISaleRegister(Row(companyFile, customer, order.EventId)).BalanceDue);
            var reloaded = (ReceivePaymentContext)companyFile.GetNewContext(UIViewType.ReceivePayment);
            // The saved payment is loaded through a new context by the id the saving context
            // recorded.
            var saved = new UIReceivePaymentEvent(reloaded.GetContainerObject(paying.SavedReceivePaymentId.Value).ReceivePayment);
            saved.SetContext(reloaded);
            // The saved line is an order line carrying the order's number and the 50 applied.
            var savedLine = saved.Lines.OfType<UIReceivePaymentToSaleOrderLine>().Single();
            Assert.Equal(order.EventId, savedLine.LinkedInvoiceNumber);
            Assert.Equal(50m, savedLine.AppliedAmount);
        }

        [Fact]
        public void CreditIsAppliedToAnOpenInvoiceButNotBeyondWhatIsLeftOfIt()
        {
            var companyFile = Start.SignIn("ApplyToSale");
            var customer = Customer(companyFile, "Harbour Traders");
            var ids = new List<int>();
            // The first invoice owes 194.05 with no tax; the second, -40 with GST, is a credit of
            // -40 - 4 = -44.
            foreach (var line in new[] { (194.05m, "FRE"), (-40m, "GST") })
            {
                ids.Add(SaveInvoice(companyFile, customer, line));
            }
            Assert.Equal(-44m, Row(companyFile, customer, "00000002").BalanceDue);

            // The screen opens on the credit and lists the open invoice; an amount is applied to its row.
            void Apply(decimal amount)
            {
                // Opens the apply screen on the credit, ids[1], which lists the open invoice, and
                // applies the amount to its only row.
                var context = (ApplyToSaleContext)companyFile.GetNewContext(UIViewType.ApplyToSale);
                var settlement = new UISettleSaleReturnEvent(context.GetContainerObject(ids[1]).SettleSaleReturnEvent);
                settlement.SetContext(context);
                // The linked sale is fetched through the sale event service by the settlement's
                // own SaleEventId.
                settlement.LinkedSale = context.CreateService<IIntSaleEventService>().GetItemById(settlement.BusinessObject.SaleEventId.Value);
                var row = settlement.Lines.Single();
                Assert.Equal("00000001", row.LinkedInvoiceNumber);
                Assert.Equal(194.05m, row.TotalDue);
                row.AppliedAmount = amount;
                context.SetContainerContents += args => ((ApplyToSaleContainer)args.Container).SettleSaleReturnEvent = settlement.BusinessObject;
                context.ProcessValidationMessages += args => args.Proceed = false;
                context.ProcessContainerObject();
            }

            // More than the credit holds is not applied.
            Assert.Throws<HuxleyUIException>(() => Apply(50m));
            Assert.Equal(194.05m, Row(companyFile, customer, "00000001").BalanceDue);
            Apply(44m);
            // Applying 44 takes the invoice to 194.05 - 44 = 150.05 and uses the credit up.
            Assert.Equal(150.05m, Row(companyFile, customer, "00000001").BalanceDue);
            Assert.Equal(0m, Row(companyFile, customer, "00000002").BalanceDue);
        }

        [Fact]
        public void ClosedInvoicesOfAnotherCategoryStayOffACreditAfterItsClosedSalesAreLookedFor()
        {
            var companyFile = Start.SignIn("ApplyToSaleCategories");
            var customer = Customer(companyFile, "Harbour Traders");
            using (var preferences = (PreferencesContext)companyFile.GetNewContext(UIViewType.Preferences))
            {
                var company = new UICompanyPreferences((IIntCompanyPreferences)preferences.GetContainerObject().CompanyPreferences);
                company.TrackCategories = true;
                // Category tracking is turned on and saved first, so each sale can be given a
                // category.
                AccountsTests.Save<IPreferencesContainer>(preferences, c => c.CompanyPreferences = company.BusinessObject);
            }
            // Makes a category whose name and number are both the text given, then reads its id
            // back by name through a new category list context.
            int Category(string number)
            {
                var context = (CategoryContext)companyFile.GetNewContext(UIViewType.Category);
                var category = AccountsTests.Facade(context, new UICategory(context.GetNewContainerObject().Category), null);
                category.Name = category.CategoryNumber = number;
                AccountsTests.Save<ICategoryContainer>(context, c => ((CategoryContainer)c).Category = category.BusinessObject);
                return ((CategoryListContext)companyFile.GetNewContext(UIViewType.CategoryList)).GetContainerObject().Categories.Single(c => c.Name == number).Id;
            }
            // Saves an untaxed invoice of the amount to the customer in the category and returns
            // the sale's id.
            int SaveIn(int category, decimal amount)
            {
                var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
                var invoice = NewInvoice(companyFile, context, customer, (amount, "FRE"));
                invoice.CategoryId = category;
                Save(context, invoice);
                return context.SavedSaleId;
            }
            var (north, south) = (Category("NTH"), Category("STH"));
            var closedNorth = SaveIn(north, 40m);
            SaveIn(south, 100m);
            var payment = NewPayment(companyFile, customer, out var paying);
            payment.AmountReceived = 140m;
            foreach (var line in payment.Lines)
            {
                // Each line gets its full amount due, so the 140 received closes both invoices, 40
                // and 100.
                line.AppliedAmount = line.TotalDue.Value;
            }
            paying.ProcessContainerObject();
            // The credit of -10 is in the north category, as is the first closed invoice.
            var creditId = SaveIn(north, -10m);

            // Looking for closed sales before ticking "include closed" lists only the closed sale of the credit's category.
            var apply = (ApplyToSaleContext)companyFile.GetNewContext(UIViewType.ApplyToSale);
            var settlement = new UISettleSaleReturnEvent(apply.GetContainerObject(creditId).SettleSaleReturnEvent);
            settlement.SetContext(apply);
            settlement.LinkedSale = apply.CreateService<IIntSaleEventService>().GetItemById(settlement.BusinessObject.SaleEventId.Value);
            // HasClosedSales is asked before IncludeClosedLines is set.
            Assert.True(settlement.HasClosedSales());
            settlement.IncludeClosedLines = true;
            // Only the closed north invoice is listed; the closed south one is left off.
            Assert.Equal(new[] { closedNorth }, settlement.Lines.Select(l => l.SaleId));
        }

        [Fact]
        public void HistoricalSaleSplitsItsTaxOutOfTheTotalAndCountsInTheCustomersBalance()
        {
            var companyFile = Start.SignIn("HistoricalSale");
            var customer = Customer(companyFile, "Harbour Traders");
            // Makes a historical sale facade on a new context and hooks its saving the same way as
            // Save, with validation messages answered so the save does not go ahead.
            UIHistoricalSale NewHistorical(out HistoricalSaleContext context)
            {
                context = (HistoricalSaleContext)companyFile.GetNewContext(UIViewType.HistoricalSale);
                var sale = new UIHistoricalSale(context.GetNewContainerObject().HistoricalSale);
                sale.SetContext(context);
                var saving = sale;
                // The handler puts this sale's business object into the container when the context
                // saves.
                context.SetContainerContents += args => ((HistoricalSaleContainer)args.Container).HistoricalSale = saving.BusinessObject;
                context.ProcessValidationMessages += args => args.Proceed = false;
                return sale;
            }

            // Without a customer the save is refused.
            var orphan = NewHistorical(out var orphanContext);
            // Only a total is set; with no card the save is refused.
            orphan.TotalIncludingTax = 55m;
            Assert.Throws<HuxleyUIException>(() => orphanContext.ProcessContainerObject());

            var historical = NewHistorical(out var context);
            historical.Card = historical.BuildLookup<UICardLookup, ICardLookup>(customer);
            historical.TotalIncludingTax = 110m;
            historical.TaxCode = TaxCode(companyFile, context, "GST");
            // GST is split out of a total that includes it: 110 / 11 = 10.
            Assert.Equal(10m, historical.TaxTotal);
            context.ProcessContainerObject();

            // The row is found by the number the sale has after saving.
            var row = Row(companyFile, customer, historical.EventId);
            Assert.True(row.IsHistorical);
            Assert.Equal(110m, row.BalanceDue);
            using (var register = (SalesRegisterContext)companyFile.GetNewContext(UIViewType.SalesRegister))
            {
                // Across all customers there is one row, so the refused sale with no customer was
                // not saved.
                Assert.Single(register.GetAllSaleRegisterSummary(null, null, null).SaleRegisterSummaries);
            }
        }

        [Fact]
        public void HistoricalSaleWithItsTaxCodeClearedCountsItsWholeTotalUntaxed()
        {
            var companyFile = Start.SignIn("HistoricalSaleUntaxed");
            var customer = Customer(companyFile, "Harbour Traders");
            var context = (HistoricalSaleContext)companyFile.GetNewContext(UIViewType.HistoricalSale);
            var historical = new UIHistoricalSale(context.GetNewContainerObject().HistoricalSale);
            historical.SetContext(context);
            historical.Card = historical.BuildLookup<UICardLookup, ICardLookup>(customer);
            historical.TotalIncludingTax = 110m;
            historical.TaxCode = TaxCode(companyFile, context, "GST");
            // Setting and then clearing the tax code leaves the whole 110 untaxed.
            historical.TaxCode = null;
            Assert.Equal((110m, 0m), (historical.Amount.Value, historical.TaxTotal));
            context.SetContainerContents += args => ((HistoricalSaleContainer)args.Container).HistoricalSale = historical.BusinessObject;
            context.ProcessValidationMessages += args => args.Proceed = false;
            context.ProcessContainerObject();

            // The customer owes the whole 110.
            Assert.Equal(110m, Row(companyFile, customer, historical.EventId).BalanceDue);
        }

        [Fact]
        public void ReversalsNetTheirOriginalToZeroTaxAndStockIncludedAndCloseIt()
        {
            var companyFile = Start.SignIn("SaleReversal");
            var customer = Customer(companyFile, "Harbour Traders");
            var historicalContext = (HistoricalSaleContext)companyFile.GetNewContext(UIViewType.HistoricalSale);
            var historical = new UIHistoricalSale(historicalContext.GetNewContainerObject().HistoricalSale);
            historical.SetContext(historicalContext);
            historical.Card = historical.BuildLookup<UICardLookup, ICardLookup>(customer);
            // 594 including GST splits into 540 and 594 / 11 = 54 of tax.
            historical.TotalIncludingTax = 594m;
            historical.TaxCode = TaxCode(companyFile, historicalContext, "GST");
            historicalContext.SetContainerContents += args => ((HistoricalSaleContainer)args.Container).HistoricalSale = historical.BusinessObject;
            // Saving here adds no validation-message handler.
            historicalContext.ProcessContainerObject();
            // The reversal is looked up by the register row's Id, not by its number.
            var historicalId = Row(companyFile, customer, historical.EventId).Id;

            // 594.00 with 54.00 GST reverses to -594.00 with -54.00.
            var reversingContext = (HistoricalSaleContext)companyFile.GetNewContext(UIViewType.HistoricalSale);
            // The reversal container is built from the saved sale, with its figures negated.
            var reversal = new UIHistoricalSale(reversingContext.GetReversalContainerObject(historicalId).HistoricalSale);
            reversal.SetContext(reversingContext);
            Assert.True(reversal.IsReversal);
            Assert.Equal(-594m, reversal.TotalIncludingTax);
            Assert.Equal(-54m, reversal.TaxTotal);
            reversingContext.SetContainerContents += args => ((HistoricalSaleContainer)args.Container).HistoricalSale = reversal.BusinessObject;
            reversingContext.ProcessContainerObject();
            // The original's balance is cleared to 0 by the reversal, and the reversal itself is
            // closed.
            Assert.Equal(0m, Row(companyFile, customer, historical.EventId).BalanceDue);
            Assert.Equal(SaleRegisterStatus.Closed, Row(companyFile, customer, reversal.EventId).Status);

            // An item invoice's reversal takes back the units it sold.
            var mug = StockedItem(companyFile, "MUG-12", 14.50m, "GST", 40m, 4.80m);
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = NewInvoice(companyFile, context, customer);
            invoice.EnterSalesLayoutType = LayoutType.Item;
            // Six mugs are 6 x 14.50 = 87.00 with 8.70 GST, 95.70 in all.
            AddItem(invoice, mug, 6m);
            Save(context, invoice);
            var reversingInvoice = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            reversingInvoice.SaleFormType = EnterSalesFormType.Invoice;
            // Passing true makes the loaded sale a reversal of the saved invoice.
            var invoiceReversal = new UISaleEvent(reversingInvoice.GetSaleEventContainerById(context.SavedSaleId, true).SaleEvent);
            invoiceReversal.SetContext(reversingInvoice);
            Assert.True(invoiceReversal.IsReversal);
            // The reversal carries the units and total as negatives: -6 units and -95.70.
            Assert.Equal(-6m, invoiceReversal.Lines.OfType<UISaleEventItemLine>().Single().UnitCount);
            Assert.Equal(-95.70m, invoiceReversal.Amount.Value);
            Save(reversingInvoice, invoiceReversal);
            Assert.Equal(SaleRegisterStatus.Closed, Row(companyFile, customer, invoice.EventId).Status);
            Assert.Equal(0m, Row(companyFile, customer, invoiceReversal.EventId).BalanceDue);
            var mugItem = InventoryTests.LoadItem(companyFile, mug);
            // The six units come back, so the stock is 40 again and worth 40 x 4.80 = 192.00.
            Assert.Equal(40d, mugItem.OnHand);
            Assert.Equal(string.Format("{0:c2}", 192.00m), mugItem.CurrentValue);
        }

        [Fact]
        public void EasySetupSalesStepKeepsTheSalesPreferences()
        {
            var companyFile = Start.SignIn("ESASales");
            using (var context = (ESASalesContext)companyFile.GetNewContext(UIViewType.ESASales))
            {
                var preferences = new UICompanyPreferences(context.GetEsaContainerObject().CompanyPreferences);
                preferences.SetContext(context);
                // The preference starts off in a new company file.
                Assert.False(preferences.AutoLogForSales);
                preferences.AutoLogForSales = true;
                AccountsTests.Save<IESASalesContainer>(context, c => c.CompanyPreferences = preferences.BusinessObject);
            }
            using (var context = (ESASalesContext)companyFile.GetNewContext(UIViewType.ESASales))
            {
                // A second context reading true shows the preference was stored, not only set on
                // the facade.
                Assert.True(context.GetEsaContainerObject().CompanyPreferences.AutoLogForSales);
            }
        }

        [Fact]
        public void RefundOfASupplierDebitSettlesItButNotBeyondIt()
        {
            var companyFile = Start.SignIn("SettleDebits");
            // A supplier card with only its company name set.
            var supplier = CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Acme Supplies");
            // A debit of 100.00 here, or of 64.00 USD at 0.64 (or the USD and rate given).
            int Debit(bool inUsd, decimal usd = 64m, decimal rate = 0.64m)
            {
                // Saves a purchase bill with one negative line on Purchases, either -100 here or
                // -usd USD at the rate given, and returns its id; the line is untaxed.
                var purchase = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
                purchase.FormType = EnterPurchasesFormType.PurchaseBill;
                var debit = new UIPurchaseEventPayment(purchase.GetCompositeObjectNewPurchaseBillContainer(null).PurchaseEvent);
                debit.SetContext(purchase);
                debit.Card = debit.BuildLookup<UICardLookup, ICardLookup>(supplier);
                if (inUsd)
                {
                    debit.ForeignCurrencyId = CurrencyId(companyFile, "USD");
                    debit.CurrencyExchangeRate = rate;
                }
                debit.Lines.AddNew();
                var line = (UIPurchaseEventLine)debit.Lines.Last();
                line.Account = Account(companyFile, purchase, "Purchases");
                if (inUsd)
                {
                    line.AmountForeign = -usd;
                }
                else
                {
                    line.Amount = -100m;
                }
                line.TaxCode = TaxCode(companyFile, purchase, "FRE");
                PurchasesTests.Save(purchase, debit);
                return purchase.SavedId;
            }
            (decimal, decimal?) Owed(int debitId)
            {
                // Reloads the debit through a new context and returns what it still owes here and
                // in its currency.
                var reloaded = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
                var saved = new UIPurchaseEventPayment(reloaded.GetPurchaseBillContainerById(debitId, false, false, 0).PurchaseEvent);
                saved.SetContext(reloaded);
                return (saved.BalanceDue, saved.BalanceDueForeign);
            }

            // The refund opens on the debit's balance, in its currency; a foreign one's gain or
            // loss is worked out against the debit's rate as the screen does, and its line shows
            // it before it is saved.
            void Refund(int debitId, decimal amount, decimal? rate = null, decimal? gainLoss = null, (decimal, string, decimal)? opens = null)
            {
                // Opens a refund on the debit, checks what it opens at, then refunds the amount
                // into the Cheque Account at the rate given, checks the line's gain or loss before
                // saving and saves it.
                var context = (SettleReturnsAndDebitsContext)companyFile.GetNewContext(UIViewType.SettleReturnsAndDebits);
                var refund = new UIReceiveRefundEvent(context.GetNewContainerObjectByPurchaseEventId(debitId).ReceiveRefundEvent);
                refund.SetContext(context);
                // Unless given, a refund opens at 64 USD and 100 here when a rate is given, or at
                // 100 with no currency otherwise.
                Assert.Equal(opens ?? (rate.HasValue ? (64m, "USD", 100m) : (100m, null, 100m)), (refund.UIReceivedAmount, refund.ForeignCurrencyCode, refund.ReceivedAmount));
                refund.Account = Account(companyFile, context, "Cheque Account");
                // The debit's rate is kept from the refund as opened, before the next line
                // replaces the rate, so the gain or loss is worked out against it.
                refund.OriginalDebitCurrencyExchangeRate = refund.CurrencyExchangeRate;
                refund.CurrencyExchangeRate = rate ?? refund.CurrencyExchangeRate;
                // The amount is in the refund's own currency: USD for a USD debit.
                refund.UIReceivedAmount = amount;
                Assert.Equal(gainLoss, refund.Lines.Single().GainLossAmount);
                context.SetContainerContents += args => ((SettleReturnsAndDebitsContainer)args.Container).ReceiveRefundEvent = refund.BusinessObject;
                context.ProcessValidationMessages += args => args.Proceed = false;
                context.ProcessContainerObject();
            }

            // More than the debit is refused with the service's finding on the line.
            var local = Debit(false);
            // 180 is more than the 100 debit, so it is refused; 100 then settles it.
            Assert.Throws<HuxleyUIException>(() => Refund(local, 180m));
            Refund(local, 100m);
            Assert.Equal(0m, Owed(local).Item1);
            // The refund comes into the Cheque Account, which lists it, and takes the debit off Trade Creditors.
            var accounts = new[] { "Cheque Account", "Trade Creditors", "Currency Gains/Losses" }.Select(a => BankingTests.AccountId(companyFile, a)).ToArray();
            // The bank holds the 100 refunded and Trade Creditors is back at 0, with no gain or
            // loss on a local debit.
            Assert.Equal(new[] { 100m, 0m, 0m }, AccountsTests.Balances(companyFile, accounts));
            var register = (BankRegisterContext)companyFile.GetNewContext(UIViewType.BankRegister);
            // The register's container is loaded before the account's rows are asked for.
            register.GetContainerObject();
            // The register shows the refund as one deposit of 100.
            Assert.Equal(100m, register.UpdateAccountContainerById(accounts[0]).AccountContainer.BankRegisterSummaries.Single().Deposit);

            // 64.00 USD refunded at 0.70 (91.43 here) closes the USD debit in both currencies:
            // Trade Creditors takes its 100.00 and the gain/loss account the 8.57 lost, which the
            // line shows before it is saved and stores as the 91.43 less the 100.00 (-8.57).
            var usd = Debit(true);
            // 64.00 USD at 0.70 is 64 / 0.70 = 91.43 here against the 64 / 0.64 = 100.00 the debit
            // was worth, a loss of 8.57 shown on the line before saving.
            Refund(usd, 64m, 0.70m, -8.57m);
            // The bank now holds 100 + 91.43 = 191.43, and the 8.57 lost sits on the gain/loss
            // account.
            Assert.Equal(new[] { 191.43m, 0m, 8.57m }, AccountsTests.Balances(companyFile, accounts));
            Assert.Equal((0m, (decimal?)0m), Owed(usd));
            // Its reversal (the second refund's) shows the stored -8.57 at the opposite amount, as
            // saving it stores it, and saved owes the debit again (-64.00 USD, -100.00 here) and
            // takes back what the refund posted.
            void Reverse(int refundId, decimal amount, decimal? gainLoss)
            {
                // Reverses the refund with that id, checks the amount and gain or loss it opens
                // with, and saves it.
                var reversing = (SettleReturnsAndDebitsContext)companyFile.GetNewContext(UIViewType.SettleReturnsAndDebits);
                var reversal = new UIReceiveRefundEvent(reversing.GetReversalContainerObjectById(refundId).ReceiveRefundEvent);
                reversal.SetContext(reversing);
                Assert.Equal((amount, gainLoss), (reversal.UIReceivedAmount, reversal.Lines.Single().GainLossAmount));
                reversing.SetContainerContents += args => ((SettleReturnsAndDebitsContainer)args.Container).ReceiveRefundEvent = reversal.BusinessObject;
                reversing.ProcessContainerObject();
            }
            // The reversal opens at -64 USD with the stored -8.57 turned to 8.57.
            Reverse(2, -64m, 8.57m);
            Assert.Equal((-100m, (decimal?)-64m), Owed(usd));
            // The bank drops back by 91.43 to 100, Trade Creditors owes the 100 again, and the
            // gain/loss account returns to 0.
            Assert.Equal(new[] { 100m, -100m, 0m }, AccountsTests.Balances(companyFile, accounts));

            // -200.04 USD at 0.80 (-250.05 here) refunded 100.02 USD at 0.80 twice (125.03 each
            // on this screen, rounded as the gain or loss is: the first settles the 125.03 it is
            // worth, the second the 125.02 still owed, 0.01 gained) and both refunds reversed,
            // latest first (5, then 4), owes -200.04 USD, -250.05 again, with the accounts where
            // they stood.
            usd = Debit(true, 200.04m, 0.80m);
            var before = AccountsTests.Balances(companyFile, accounts);
            Refund(usd, 100.02m, 0.80m, null, (200.04m, "USD", 250.05m));
            // The second refund opens on what is left: 100.02 USD and 250.05 - 125.03 = 125.02
            // here.
            Refund(usd, 100.02m, 0.80m, null, (100.02m, "USD", 125.02m));
            // The bank takes 125.03 twice (250.06), Trade Creditors takes the 250.05 and the
            // gain/loss account the -0.01 difference.
            Assert.Equal(new[] { 250.06m, 250.05m, -0.01m }, AccountsTests.Balances(companyFile, accounts).Zip(before, (now, was) => now - was));
            // Reversed latest first, the second refund carries the -0.01, and the first has no
            // gain or loss.
            Reverse(5, -100.02m, -0.01m);
            Reverse(4, -100.02m, null);
            Assert.Equal((-250.05m, (decimal?)-200.04m), Owed(usd));
            // With both refunds reversed, the debit owes its whole amount again and the accounts
            // are back where they stood.
            Assert.Equal(before, AccountsTests.Balances(companyFile, accounts));
        }

        [Fact]
        public void PrintReceiptsListsTheReceivedPaymentsInTheDatesChosen()
        {
            var companyFile = Start.SignIn("PrintReceipts");
            var customer = Customer(companyFile, "Harbour Traders");
            SaveInvoice(companyFile, customer, (100m, "GST"));
            var payment = NewPayment(companyFile, customer, out var paymentContext);
            payment.AmountReceived = 110m;
            payment.Lines.Single().AppliedAmount = 110m;
            // The 110 invoice is paid in full today, making one receipt.
            paymentContext.ProcessContainerObject();

            // A context loads its list once, so each choice of dates is shown by a new one.
            IList<UIPrintReceiptsSummary> Receipts(UIPrintReceiptsFilter chosen)
            {
                // Each call opens and disposes its own print receipt context, so each filter is
                // read by a new context.
                using (var context = (PrintReceiptContext)companyFile.GetNewContext(UIViewType.PrintReceipt))
                {
                    return context.GetPrintReceiptContainer(chosen.ConvertToDTO(), null).PrintReceiptsSummaries.Select(r => new UIPrintReceiptsSummary(r)).ToList();
                }
            }

            var filter = new UIPrintReceiptsFilter();
            // The filter is bound to the payment's context only so its validation rules can run.
            filter.SetContext(paymentContext);
            filter.ReceiptsDatedFrom = System.DateTime.Today.AddDays(1);
            filter.ReceiptsDatedTo = System.DateTime.Today;
            // A start date after the end date gives the invalid date range finding.
            Assert.Contains(filter.ValidationResults(), r => ((VALNEVIK.Huxley.UI.Framework.BusinessRules.UIValidationResult)r).Code == UIValidationCode.InvalidRangeOfDates);
            // A range from tomorrow to today holds no receipt.
            Assert.Empty(Receipts(filter));

            filter.ReceiptsDatedFrom = System.DateTime.Today;
            // From today to today holds the one receipt made today.
            var row = Receipts(filter).Single();
            Assert.Equal("Harbour Traders", row.Payor);
            Assert.Equal(110m, row.Amount.Value);
        }

        [Fact]
        public void PrintReceiptsOffersNoChangeToAReceiptWhoseBankLineIsReconciled()
        {
            var companyFile = Start.SignIn("ReconciledReceipt");
            var customer = Customer(companyFile, "Harbour Traders");
            SaveInvoice(companyFile, customer, (100m, "GST"));
            // A receive money of 50 into the same account, the first of its own kind as the payment is.
            var cheque = BankingTests.AccountId(companyFile, "Cheque Account");
            // The receive money of 50 is entered into the Cheque Account before the payment goes
            // there too.
            BankingTests.Enter(companyFile, false, cheque, "Sales", 50m);
            var payment = NewPayment(companyFile, customer, out var paymentContext);
            payment.Account = Account(companyFile, paymentContext, "Cheque Account");
            payment.AmountReceived = 110m;
            payment.Lines.Single().AppliedAmount = 110m;
            paymentContext.ProcessContainerObject();

            // Reads the single receipt with a filter left empty and reports whether it may still
            // be changed.
            bool Changeable()
            {
                using (var context = (PrintReceiptContext)companyFile.GetNewContext(UIViewType.PrintReceipt))
                {
                    return new UIPrintReceiptsSummary(context.GetPrintReceiptContainer(new UIPrintReceiptsFilter().ConvertToDTO(), null).PrintReceiptsSummaries.Single()).IsBusinessEventAllowChange;
                }
            }
            // Reconciles today the Cheque Account's journal line with that deposit; Single throws
            // unless exactly one line has it, and Reconcile must report true.
            void Reconcile(decimal deposit)
            {
                var reconcile = (ReconcileAccountsContext)companyFile.GetNewContext(UIViewType.ReconcileAccounts);
                var lines = new VALNEVIK.Huxley.UI.Model.Facades.Banking.UIReconcileTransactionJournalLineSummaryList(reconcile.GetAccountDataContainerObject(new ReconcileAccountsFilter { AccountId = cheque, StatementDate = System.DateTime.Today }).JournalLines);
                Assert.True(reconcile.Reconcile(new[] { lines.Single(l => l.DepositAmount == deposit).BusinessObject }, System.DateTime.Today));
            }

            // The receive money reconciled leaves the receipt changeable; its own bank line reconciled does not.
            Reconcile(50m);
            // Reconciling the 50 receive money leaves the receipt changeable.
            Assert.True(Changeable());
            Reconcile(110m);
            // Reconciling the receipt's own 110 line makes it unchangeable.
            Assert.False(Changeable());
        }

        [Fact]
        public void PrintInvoicesListsTheInvoicesInTheNumbersChosen()
        {
            var companyFile = Start.SignIn("PrintInvoices");
            var harbour = Customer(companyFile, "Harbour Traders");
            var island = Customer(companyFile, "Island Foods");
            // The first customer's invoice is 00000001 (110 with GST) and the second customer's is
            // 00000002 (55).
            foreach (var (customer, amount) in new[] { (harbour, 100m), (island, 50m) })
            {
                SaveInvoice(companyFile, customer, (amount, "GST"));
            }

            using (var context = (PrintInvoicesContext)companyFile.GetNewContext(UIViewType.PrintInvoices))
            {
                var filter = new UIPrintInvoicesFilter();
                filter.SetContext(context);
                filter.InvoiceNumbersFrom = "00000002";
                filter.InvoiceNumbersTo = "00000001";
                // A from number after the to number gives the invalid invoice number range
                // finding.
                Assert.Contains(filter.ValidationResults(), r => ((VALNEVIK.Huxley.UI.Framework.BusinessRules.UIValidationResult)r).Code == UIValidationCode.UIFilterInventorySummaryInvalidInviceNumberRange);

                // With no upper number, the range runs from 00000002 on, which takes only the
                // second customer's invoice.
                filter.InvoiceNumbersTo = null;
                // The same filter is used for both the printed and the e-mailed lists.
                var container = context.GetPrintInvoicesBothContainer(filter.ConvertToDTO(), filter.ConvertToDTO());
                var row = new UIPrintInvoicesSummary(container.PrintInvoicesSummaries.Single());
                Assert.Equal("Island Foods", row.Payee);
                Assert.Equal(55m, row.Amount.Value);
                Assert.Equal("00000002", new UIPrintInvoicesEmailSummary(container.EmailInvoicesSummaries.Single()).InvoiceNumber);
                // Secure invoicing notification is off in this company file.
                Assert.False(context.IsSecureInvoicingNotificationEnabled());
            }
        }

        [Fact]
        public void PrintInvoicesAsksNoInvoiceCopiesWhenLabelsOrPickingSlipsArePrinted()
        {
            var companyFile = Start.SignIn("PrintLabels");
            using (var context = (PrintInvoicesContext)companyFile.GetNewContext(UIViewType.PrintInvoices))
            {
                var filter = new UIPrintInvoicesFilter();
                filter.SetContext(context);
                // Direct invoices start the fact with the invoice layout chosen.
                filter.SalesTypesDetailed = SalesTypesDetailed.DirectInvoice;
                // Reads the lowest value the ShortMinValue rule allows for the copies count;
                // Single throws if that rule or its one parameter is missing.
                string MinimumInvoiceCopies() => filter.GetObjectRules().Single(r => r.PropertyName == "PrintNCopiesOfEach" && r.RuleName == "CommonBusinessRules.ShortMinValue").Parameters.Single().Value;
                Assert.Equal("1", MinimumInvoiceCopies());

                foreach (var kind in new[] { SalesTypesDetailed.DirectLabels, SalesTypesDetailed.DirectPicking })
                {
                    filter.SalesTypesDetailed = kind;
                    Assert.Equal(0, filter.PrintNCopiesOfEach);
                    Assert.Equal("0", MinimumInvoiceCopies());
                    // For labels and picking slips the copies count drops to 0, its minimum to 0,
                    // and the not-zero rule is gone.
                    Assert.DoesNotContain(filter.GetObjectRules(), r => r.PropertyName == "PrintNCopiesOfEach" && r.RuleName == "CommonRules.ShortNotZero");
                }
            }
        }

        [Fact]
        public void EmailedInvoicesAndReceiptsReachTheSentEmailLogAndAreMarkedSent()
        {
            var companyFile = Start.SignIn("EmailInvoices");
            // The customer has an e-mail address on its card, which the e-mailed rows and the log
            // use.
            var customer = CardsTests.SaveNewCard(companyFile, CardType.Customer, c =>
            {
                c.CompanyName = "Harbour Traders";
                c.Address.Email = "accounts@harbour.example";
            });
            SaveInvoice(companyFile, customer, (100m, "GST"));
            var payment = NewPayment(companyFile, customer, out var paymentContext);
            payment.AmountReceived = 110m;
            payment.Lines.Single().AppliedAmount = 110m;
            // Paying the invoice in full today gives one receipt to send.
            paymentContext.ProcessContainerObject();

            // Each screen lists the rows not sent yet; the e-mail rows chosen are sent.
            IInvoiceSummaryFilter Invoices() => new UIPrintInvoicesFilter { UnprintedOrUnsentOnly = true }.ConvertToDTO();
            IReceiptSummaryFilter Receipts() => new UIPrintReceiptsFilter { UnprintedOrUnsentOnly = true }.ConvertToDTO();
            using (var context = (PrintInvoicesContext)companyFile.GetNewContext(UIViewType.PrintInvoices))
            {
                var rows = context.GetPrintInvoicesBothContainer(null, Invoices()).EmailInvoicesSummaries.ToList();
                Assert.Equal("accounts@harbour.example", new UIPrintInvoicesEmailSummary(rows.Single()).GridEmailAddress);
                // Saving the container with the e-mail rows is what sends them.
                AccountsTests.Save<IPrintInvoicesContainer>(context, c => ((PrintInvoicesContainer)c).EmailInvoicesSummaries = rows);
            }
            using (var context = (PrintReceiptContext)companyFile.GetNewContext(UIViewType.PrintReceipt))
            {
                var rows = context.GetPrintReceiptContainer(null, Receipts()).EmailReceiptsSummaries.ToList();
                // The receipts are sent the same way through their own screen.
                AccountsTests.Save<IPrintReceiptContainer>(context, c => ((PrintReceiptContainer)c).EmailReceiptsSummaries = rows);
            }

            using (var log = (SendEmailLogContext)companyFile.GetNewContext(UIViewType.SendEmailLog))
            {
                var sent = log.GetEmailLogProjections(new SentEmailLogContainer { FromDate = System.DateTime.Today });
                // The log holds one entry for each, and their subjects are sorted so the order of
                // sending does not matter.
                Assert.Equal(new[] { "Invoice 00000001", "Receipt 00000001" }, sent.Select(e => e.Subject).OrderBy(t => t));
                Assert.All(sent, e => Assert.Equal("accounts@harbour.example", e.Recipients.Single().Email));
            }
            // With both sent, neither screen lists anything still to send.
            using (var context = (PrintInvoicesContext)companyFile.GetNewContext(UIViewType.PrintInvoices))
            {
                Assert.Empty(context.GetPrintInvoicesBothContainer(null, Invoices()).EmailInvoicesSummaries);
            }
            using (var context = (PrintReceiptContext)companyFile.GetNewContext(UIViewType.PrintReceipt))
            {
                Assert.Empty(context.GetPrintReceiptContainer(null, Receipts()).EmailReceiptsSummaries);
            }
        }

        [Fact]
        public void StatementsShowWhatEachCustomerStillOwes()
        {
            var companyFile = Start.SignIn("PrintStatements");
            var harbour = Customer(companyFile, "Harbour Traders");
            var island = Customer(companyFile, "Island Foods");
            // Both invoices are the first customer's: 110 + 55 = 165; the second customer has
            // none.
            foreach (var (customer, amount) in new[] { (harbour, 100m), (harbour, 50m) })
            {
                SaveInvoice(companyFile, customer, (amount, "GST"));
            }

            using (var context = (PrintStatementContext)companyFile.GetNewContext(UIViewType.PrintStatement))
            {
                var filter = new UIPrintStatementsFilter();
                filter.SetContext(context);
                filter.FromDate = System.DateTime.Today.AddDays(1);
                filter.ToDate = System.DateTime.Today;
                // A start date after the end date gives its own finding.
                Assert.Contains(filter.ValidationResults(), r => ((VALNEVIK.Huxley.UI.Framework.BusinessRules.UIValidationResult)r).Code == UIValidationCode.StartDateIsGreaterThanEndDate);

                // Customers owing nothing get no statement unless asked for.
                filter.FromDate = System.DateTime.Today.AddDays(-30);
                // The second filter argument is left null.
                var statements = context.GetPrintEmailStatement(filter.ConvertToDTO(), null).PrintStatementsSummaries.Select(s => new UIPrintStatementsSummary(s)).ToList();
                Assert.Equal("Harbour Traders", statements.Single().Payee);
                Assert.Equal(165m, statements.Single().Balance);
                // The statement counts the two invoices as its business events.
                Assert.Equal(2, statements.Single().BusinessEventIds.Count());
            }
        }

        [Fact]
        public void SalesNumberingKeepsTheNextNumberSetButNotAnEmptyOne()
        {
            var companyFile = Start.SignIn("SalesNumbering");
            using (var context = (SalesNumberingContext)companyFile.GetNewContext(UIViewType.SalesNumbering))
            {
                var numbering = context.GetContainerObject();
                // Separate numbering is off at the start, and the next sale number is 00000001.
                Assert.False(numbering.UseSeparateNumbering);
                Assert.Equal("00000001", numbering.NextNumbers[IdentifierSequenceEventType.Sale]);

                // The finding is on the container, which no screen field shows: the service stops the save.
                Assert.Throws<API.Core.HuxleyApplicationException>(() => AccountsTests.Save<ISalesNumberingContainer>(context, c => c.NextNumbers[IdentifierSequenceEventType.Sale] = " "));
            }
            using (var context = (SalesNumberingContext)companyFile.GetNewContext(UIViewType.SalesNumbering))
            {
                // The refused save left the next number as it was.
                Assert.Equal("00000001", context.GetContainerObject().NextNumbers[IdentifierSequenceEventType.Sale]);
            }
            using (var context = (SalesNumberingContext)companyFile.GetNewContext(UIViewType.SalesNumbering))
            {
                // A new next number is saved.
                AccountsTests.Save<ISalesNumberingContainer>(context, c => c.NextNumbers[IdentifierSequenceEventType.Sale] = "INV00100");
            }
            using (var context = (SalesNumberingContext)companyFile.GetNewContext(UIViewType.SalesNumbering))
            {
                var numbering = context.GetContainerObject();
                Assert.Equal("INV00100", numbering.NextNumbers[IdentifierSequenceEventType.Sale]);
                // With separate numbering off, orders take the same next number as sales.
                Assert.Equal("INV00100", numbering.NextNumbers[IdentifierSequenceEventType.Order]);
            }
        }
    }
}
