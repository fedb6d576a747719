/*
 * Tests the item, adjustment, stock count, item list, item register, build and set-prices screens
 * through their contexts. It also supplies the helpers other test classes use to make items, kits,
 * adjustments and builds. Each save follows one pattern: open a fresh context from the company
 * file, wrap the container's business object in a UI facade bound to that context, edit it,
 * subscribe SetContainerContents to put the object into the container, then call
 * ProcessContainerObject. Rule tests also subscribe ProcessValidationMessages to collect the
 * messages and set Proceed; when Proceed ends false, the save throws HuxleyUIException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Locations;
using VALNEVIK.Huxley.UI.Model.Facades.PriceLevels;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    public class InventoryTests
    {
        [Fact]
        public void CreatesAnItemWithPricesByLevelAndANewContextLoadsIt()
        {
            var companyFile = Start.SignIn("Items");
            // The number is given with spaces around it, and the reload reads back W-100, so the
            // save trims it.
            var id = NewItem(companyFile, " W-100 ", "Widget", item =>
            {
                item.SoldItem.BaseSellingPrice = 12.5m;
                // Adds a price-matrix line for price level 2 at 11.00, next to the 12.50 base
                // price.
                item.SoldItem.AddNewPriceMatrixLine(2, 0, 11m);
            });

            // The item is loaded through a context other than the one that saved it, so the
            // asserts see what was stored.
            var reloaded = new UIItem(((ItemContext)companyFile.GetNewContext(UIViewType.Item)).GetContainerObject(id).Item);
            reloaded.SetContext(companyFile.GetNewContext(UIViewType.Item));
            Assert.Equal("W-100", reloaded.ItemNumber);
            Assert.Equal("Widget", reloaded.ItemName);
            Assert.True(reloaded.IsBought && reloaded.IsSold && reloaded.IsInventory);
            Assert.Equal(12.5m, reloaded.SoldItem.BaseSellingPrice);
            Assert.Equal(11m, reloaded.BusinessObject.SoldItem.PriceMatrix.Single(l => l.PriceLevelId == 2).PriceForQuantity);
            // Level 2 is labelled Level B, the same name the price-level lookup gives below.
            Assert.Equal("Level B:", reloaded.SoldItem.PriceLevelLabel2);
            Assert.Equal(new[] { "Custom List #1:", "Custom List #3:" }, new[] { reloaded.CustomListLabel1, reloaded.CustomListLabel3 });
            Assert.Equal(new[] { "Custom Field #1:", "Custom Field #3:" }, new[] { reloaded.CustomFieldLabel1, reloaded.CustomFieldLabel3 });
            companyFile.RefreshCache(new[] { SetType.PriceLevelItem });
            Assert.True(companyFile.TryGetLookupData<IPriceLevelLookup>(out var levels));
            Assert.Equal("Level B", new UIPriceLevelLookup(levels.Single(l => l.Index == 2)).Name);
            // No stock has moved yet, so on hand is 0.
            Assert.Equal(0d, reloaded.OnHand);

            // Saving an unchanged item stores nothing; an edited one is stored.
            Assert.False(EditItem(companyFile, id, item => { }).HasBeenEdited);
            Assert.True(EditItem(companyFile, id, item => item.ItemName = "Blue widget").HasBeenEdited);
            Assert.Equal("Blue widget", LoadItem(companyFile, id).ItemName);
        }

        [Fact]
        public void ItemSaveRefusesAMissingOrUsedNumberAndAMissingAccount()
        {
            var companyFile = Start.SignIn("ItemRules");
            // W-1 is saved first so that the lower-case w-1 below can clash with it.
            NewItem(companyFile, "W-1", "Widget");

            var context = (ItemContext)companyFile.GetNewContext(UIViewType.Item);
            var item = new UIItem(context.GetNewContainerObject().Item);
            item.SetContext(context);
            // Only the inventory flag is set, with no number and no inventory account: the two
            // properties the first attempt is refused for.
            item.IsInventory = true;
            var messages = new List<IUIValidationResult>();
            // Every message is collected and proceeding is always refused, so each attempt throws
            // and only the messages are checked.
            context.ProcessValidationMessages += args => { messages.AddRange(args.ValidationMessages); args.Proceed = false; };
            context.SetContainerContents += args => ((ItemContainer)args.Container).Item = item.BusinessObject;

            Assert.Throws<HuxleyUIException>(() => context.ProcessContainerObject());
            // Sorted by property name, so the order the messages arrive in does not matter.
            Assert.Equal(new[] { "InventoryAccount", "ItemNumber" }, messages.Select(m => m.PropertyName).OrderBy(n => n));

            messages.Clear();
            // w-1 differs from the saved W-1 only in case and is still refused as an error, so the
            // number check ignores case. The account message goes away once 1-1400 is set.
            item.ItemNumber = "w-1";
            item.InventoryAccount = Account(companyFile, context, "1-1400");
            Assert.Throws<HuxleyUIException>(() => context.ProcessContainerObject());
            Assert.Equal("ItemNumber", messages.Single().PropertyName);
            Assert.Equal(Severity.Error, messages.Single().Severity);
        }

        [Fact]
        public void AdjustmentsChangeTheItemsOnHandQuantityAndValue()
        {
            var companyFile = Start.SignIn("Adjust");
            var itemId = NewItem(companyFile, "W-1", "Widget");

            // 10 at 2.50 is the first adjustment, IJ000001, worth 25.00.
            var first = Adjust(companyFile, itemId, 10m, 2.5m);
            Assert.Equal("IJ000001", first.BusinessObject.EventId);
            Assert.Equal(25m, first.Lines.Single().Amount);

            // A new line on a stocked item takes its unit cost from the stock's value.
            var second = Adjust(companyFile, itemId, -4m, null);
            Assert.Equal(2.5m, second.Lines.Single().UnitAmount);
            Assert.Equal(-10m, second.Lines.Single().Amount);

            var item = LoadItem(companyFile, itemId);
            Assert.Equal(6d, item.OnHand);
            // 6 are left, worth 25 - 10 = 15. CurrentValue is currency text in the current
            // culture, hence the same format string.
            Assert.Equal(string.Format("{0:c2}", 15m), item.CurrentValue);

            // Reloaded by id through a new context, the adjustment keeps its number and its
            // negative count.
            var reloaded = ((AdjustInventoryContext)companyFile.GetNewContext(UIViewType.AdjustInventory)).GetAdjustInventoryContainerObjectById(second.Id);
            Assert.Equal("IJ000002", reloaded.InventoryAdjustmentEvent.EventId);
            Assert.Equal(-4m, reloaded.InventoryAdjustmentEvent.Lines.Single().UnitCount);
        }

        [Fact]
        public void AdjustmentRulesAndReversal()
        {
            var companyFile = Start.SignIn("AdjustRules");
            var itemId = NewItem(companyFile, "W-1", "Widget");
            // 3 in at 4.00, worth 12.00.
            Adjust(companyFile, itemId, 3m, 4m);

            // No account on the line is an error; taking out more than is on hand only a warning.
            var context = (AdjustInventoryContext)companyFile.GetNewContext(UIViewType.AdjustInventory);
            // -5 takes out more than the 3 on hand, and the line has no account yet.
            var adjustment = NewAdjustment(context, itemId, -5m, null);
            var messages = new List<IUIValidationResult>();
            // The save proceeds only while none of the collected messages is an error, so warnings
            // alone let it through. Messages pile up across attempts until cleared.
            context.ProcessValidationMessages += args => { messages.AddRange(args.ValidationMessages); args.Proceed = messages.All(m => m.Severity != Severity.Error); };
            context.SetContainerContents += args => ((AdjustInventoryContainer)args.Container).InventoryAdjustmentEvent = adjustment.BusinessObject;
            Assert.Throws<HuxleyUIException>(() => context.ProcessContainerObject());
            Assert.Contains(messages, m => m.PropertyName == "Account" && m.Severity == Severity.Error);
            Assert.Contains(messages, m => m.PropertyName == "UnitCount" && m.Severity == Severity.Warning);

            messages.Clear();
            // With the account set only the UnitCount warning is left, so the save goes through
            // and leaves 3 - 5 = -2 on hand.
            adjustment.Lines.Single().Account = AccountLookup(context, "5-3000");
            context.ProcessContainerObject();
            Assert.Equal(Severity.Warning, messages.Single().Severity);
            Assert.Equal(-2d, LoadItem(companyFile, itemId).OnHand);
            // Below 0 on hand, at -8.00, the adjustment for the counted item offers the cost a sale
            // takes: 4.00 each.
            var recount = (AdjustInventoryContext)companyFile.GetNewContext(UIViewType.AdjustInventory);
            // The new adjustment gets one line for each given item id. At -2 on hand worth 12 - 5
            // × 4 = -8.00, that line offers 4.00 each.
            var offered = new UIInventoryAdjustmentEvent(recount.GetCompositeObjectNewContainer(new[] { itemId }).InventoryAdjustmentEvent);
            offered.SetContext(recount);
            Assert.Equal(4m, offered.Lines.Single().UnitAmount);

            // The reversal takes the adjustment back.
            var reversalContext = (AdjustInventoryContext)companyFile.GetNewContext(UIViewType.AdjustInventory);
            // The reversal of the saved adjustment is built from its id. Saving it puts the 5
            // back, so on hand returns to 3.
            var reversal = reversalContext.GetReversalContainerObjectById(adjustment.Id).InventoryAdjustmentEvent;
            Assert.True(reversal.IsReversal);
            reversalContext.SetContainerContents += args => ((AdjustInventoryContainer)args.Container).InventoryAdjustmentEvent = reversal;
            reversalContext.ProcessContainerObject();
            Assert.Equal(3d, LoadItem(companyFile, itemId).OnHand);
        }

        [Fact]
        public void CountedStockIsAdjustedToTheCount()
        {
            var companyFile = Start.SignIn("Count");
            var itemId = NewItem(companyFile, "W-1", "Widget");
            // 10 in at 3.00, worth 30.00.
            Adjust(companyFile, itemId, 10m, 3m);

            // The count sheet has a single row: the one stocked item at its location.
            var sheet = ((CountInventoryContext)companyFile.GetNewContext(UIViewType.CountInventory)).GetNewContainerObject();
            var count = new UICountInventory(sheet.CountInventoryList.Single());
            Assert.Equal("Primary Location", count.LocationName);
            Assert.Equal(10d, count.OnHand);
            count.Counted = 7m;
            // Difference is counted minus on hand: 7 - 10 = -3.
            Assert.Equal(-3m, count.Difference);

            // The adjustment for the counted items comes with each item's unit cost.
            var context = (AdjustInventoryContext)companyFile.GetNewContext(UIViewType.AdjustInventory);
            // The adjustment is built for the counted item ids, and each line starts at the item's
            // unit cost of 3.00. The count's difference then becomes the line's quantity.
            var adjustment = new UIInventoryAdjustmentEvent(context.GetCompositeObjectNewContainer(new[] { count.ItemId }).InventoryAdjustmentEvent);
            adjustment.SetContext(context);
            var line = adjustment.Lines.Single();
            Assert.Equal(3m, line.UnitAmount);
            line.UnitCount = count.Difference;
            line.Account = AccountLookup(context, "5-3000");
            context.SetContainerContents += args => ((AdjustInventoryContainer)args.Container).InventoryAdjustmentEvent = adjustment.BusinessObject;
            context.ProcessContainerObject();

            var recount = ((CountInventoryContext)companyFile.GetNewContext(UIViewType.CountInventory)).GetNewContainerObject();
            Assert.Equal(7d, new UICountInventory(recount.CountInventoryList.Single()).OnHand);
            // 7 are left at 3.00 each, worth 21.00.
            Assert.Equal(string.Format("{0:c2}", 21m), LoadItem(companyFile, itemId).CurrentValue);
        }

        [Fact]
        public void ItemListAndRegisterShowTheStoredItemsAndTheirMovements()
        {
            var companyFile = Start.SignIn("Lists");
            var widget = NewItem(companyFile, "W-1", "Widget", item => item.CustomFieldValue1 = "Blue");
            // A second item that is neither bought nor inventoried, so the inventoried filter
            // below leaves it out while the unfiltered list still shows it.
            NewItem(companyFile, "S-1", "Service", item => { item.IsInventory = false; item.IsBought = false; });
            // +5 at 2.00, then -1 at the stock's 2.00: 5 on hand worth 10, then 4 worth 8.
            Adjust(companyFile, widget, 5m, 2m);
            Adjust(companyFile, widget, -1m, null);

            // Filters to inventoried items matching widg. The saved name is Widget, so the match
            // does not depend on case.
            var list = ((ItemListContext)companyFile.GetNewContext(UIViewType.ItemList)).GetItemListContainer(ItemType.Inventoried, "widg", null, null);
            var row = new UIItemSummary(list.ItemList.Single());
            Assert.Equal("W-1", row.ItemNumber);
            Assert.Equal(4d, row.OnHand);
            Assert.Equal("Blue", row.CustomField1);
            // Unfiltered, both items are listed.
            Assert.Equal(2, ((ItemListContext)companyFile.GetNewContext(UIViewType.ItemList)).GetContainerObject().ItemList.Count);

            // From yesterday to today the register lists both adjustments in order, with running
            // on-hand and value figures.
            var register = ((ItemRegisterContext)companyFile.GetNewContext(UIViewType.ItemRegister))
                .GetItemRegisterList(DateTime.Today.AddDays(-1), DateTime.Today, widget).ItemRegisterList
                .Select(r => new UIItemRegisterSummary(r)).ToList();
            Assert.Equal(new[] { "IJ000001", "IJ000002" }, register.Select(r => r.IDNo));
            Assert.Equal(new double?[] { 5, 4 }, register.Select(r => r.OnHand));
            Assert.Equal(new decimal?[] { 10m, 8m }, register.Select(r => r.CurrentValue));
            // A range wholly after today holds no movements.
            Assert.Empty(((ItemRegisterContext)companyFile.GetNewContext(UIViewType.ItemRegister))
                .GetItemRegisterList(DateTime.Today.AddDays(1), DateTime.Today.AddDays(2), widget).ItemRegisterList);
        }

        [Fact]
        public void AnItemBoughtAndSoldButNotInventoriedPostsNoCostOfSales()
        {
            var companyFile = Start.SignIn("NotInventoried");
            companyFile.RefreshCache(new[] { SetType.SoldItem, SetType.SoldItemPriceMatrixLine, SetType.PurchasedItem });
            var itemId = NewItem(companyFile, "S-1", "Cleaning kit", item =>
            {
                // Not inventoried, and the inventory and cost-of-sales accounts NewItem set are
                // cleared. The expense account stays 5-1000 and the income account 4-1000.
                item.IsInventory = false;
                item.InventoryAccount = null;
                item.CostOfSalesAccount = null;
            });
            // 5 billed at 4.00 = 20.00, which goes to the expense account 5-1000.
            PurchasesTests.SaveItemBill(companyFile, CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Acme"), itemId, 5m, 4m);
            var customer = CardsTests.SaveNewCard(companyFile, CardType.Customer, c => c.CompanyName = "Harbour Traders");
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = SalesTests.NewInvoice(companyFile, context, customer);
            invoice.EnterSalesLayoutType = LayoutType.Item;
            // AddItem returns the line, whose price is set to 9.00: 2 × 9.00 = 18.00 to 4-1000.
            SalesTests.AddItem(invoice, itemId, 2m).UnitAmount = 9m;
            SalesTests.Save(context, invoice);

            // By hand: the bill's 5 x 4.00 is an expense and the sale's 2 x 9.00 income; no stock
            // left or came in, so there is no cost of sales and no journal row without an account.
            var balances = CrossPartTests.BalancesTheJournalRowsNetTo(companyFile);
            // Inventory stays at 0 because no stock came in or left.
            Assert.Equal(new[] { 20m, 18m, 0m }, new[] { "5-1000", "4-1000", "1-1400" }.Select(k => balances[k]));
            using (var journal = (TransactionJournalContext)companyFile.GetNewContext(UIViewType.TransactionJournal))
            {
                // No transaction row lacks an account, so the missing cost-of-sales account
                // produced no blank posting.
                Assert.DoesNotContain(journal.GetTransactionsByAccount(null, null, null, null, null, null, null, null, null, default(Period13Options)).Transactions, r => string.IsNullOrEmpty(r.Account));
            }
        }

        /// <summary>
        /// A kit, K-1, built one at a time of the given quantity of the part.
        /// </summary>
        internal static int NewKit(IUICompanyFile companyFile, int partId, int componentQuantity)
        {
            // The number is always K-1, so a second kit in one company file would break the
            // used-number rule tested above.
            return NewItem(companyFile, "K-1", "Kit", item =>
            {
                var autoBuild = item.InventoriedItem.ItemAutoBuild;
                // Each build makes one kit from one set of components: the single line takes
                // componentQuantity of the part, for example 2 parts per kit.
                autoBuild.QuantityBuilt = 1;
                // Single after AddNew relies on the new auto-build having no lines before.
                autoBuild.ItemAutoBuildLine.AddNew();
                autoBuild.ItemAutoBuildLine.Single().ComponentInventoriedItemId = partId;
                autoBuild.ItemAutoBuildLine.Single().ComponentQuantity = componentQuantity;
            });
        }

        /// <summary>
        /// Builds the given number of each auto-build item through the build items screen.
        /// </summary>
        internal static void Build(IUICompanyFile companyFile, int quantity)
        {
            // Every auto-build item is listed and each is set to the same quantity. With one kit
            // of 2 parts, building 3 uses 6 parts.
            var summaries = ((AutoBuildItemContext)companyFile.GetNewContext(UIViewType.AutoBuildItem)).GetAutoBuildItemSummary().Select(s => new UIAutoBuildItemSummary(s)).ToList();
            summaries.ForEach(s => s.QuantityToBeBuilt = quantity);
            var context = (BuildItemsContext)companyFile.GetNewContext(UIViewType.BuildItems);
            // The build event is made from those summaries and saved as it comes, with no lines
            // edited.
            var build = new UIBuildItem(context.GetAutoBuildItemNewContainerObject(summaries.Select(s => s.BusinessObject).ToList()).BuildItemEvent);
            build.SetContext(context);
            context.SetContainerContents += args => ((BuildItemsContainer)args.Container).BuildItemEvent = build.BusinessObject;
            context.ProcessContainerObject();
        }

        [Fact]
        public void AutoBuildMakesItemsFromTheirComponents()
        {
            var companyFile = Start.SignIn("Build");
            var part = NewItem(companyFile, "P-1", "Part");
            Adjust(companyFile, part, 10m, 1.5m);
            var kit = NewKit(companyFile, part, 2);

            // The kit is the only auto-build item, so Single finds it.
            var summary = new UIAutoBuildItemSummary(((AutoBuildItemContext)companyFile.GetNewContext(UIViewType.AutoBuildItem)).GetAutoBuildItemSummary().Single());
            Assert.Equal("K-1", summary.ItemNumber);
            summary.QuantityToBeBuilt = 3;

            var context = (BuildItemsContext)companyFile.GetNewContext(UIViewType.BuildItems);
            var build = new UIBuildItem(context.GetAutoBuildItemNewContainerObject(new List<IAutoBuildItemSummary> { summary.BusinessObject }).BuildItemEvent);
            build.SetContext(context);
            // For 3 kits, the parts go out at -3 × 2 = -6 and the kits come in at 3.
            Assert.Equal(new[] { -6m, 3m }, build.UIBuildItemLineList.Select(l => l.UnitCount));
            // Out of balance is 0: 6 parts at 1.50 take out 9.00, the value the 3 kits come in at.
            Assert.Equal(0m, build.OutOfBalance);
            context.SetContainerContents += args => ((BuildItemsContainer)args.Container).BuildItemEvent = build.BusinessObject;
            context.ProcessContainerObject();

            // 10 - 6 = 4 parts are left, and 3 kits worth 9.00, that is 3.00 each.
            Assert.Equal(4d, LoadItem(companyFile, part).OnHand);
            Assert.Equal(3d, LoadItem(companyFile, kit).OnHand);
            Assert.Equal(string.Format("{0:c2}", 9m), LoadItem(companyFile, kit).CurrentValue);
            // Reloaded by id, the last line, the kits' line, totals 9.00.
            Assert.Equal(9m, ((BuildItemsContext)companyFile.GetNewContext(UIViewType.BuildItems)).GetBuildItemsContainerObjectById(build.Id).BuildItemEvent.Lines.Last().TotalAmount);
        }

        [Fact]
        public void ABuildThatDoesNotBalanceIsRefused()
        {
            var companyFile = Start.SignIn("BuildRules");
            var part = NewItem(companyFile, "P-1", "Part");
            Adjust(companyFile, part, 10m, 1m);

            var context = (BuildItemsContext)companyFile.GetNewContext(UIViewType.BuildItems);
            // A blank build with no lines to start from.
            var build = new UIBuildItem(context.GetNewBuildItemContainerObject().BuildItemEvent);
            build.SetContext(context);
            build.IsDirty = true;
            build.UIBuildItemLineList.AddNew();
            var line = build.UIBuildItemLineList.Single();
            // GetItemRequiredInfo supplies the part's details for the line's lookup, and the line
            // then takes the part's 1.00 unit cost and the primary location.
            line.SetupItemLookup(context.GetItemRequiredInfo(part));
            line.UnitCount = -2m;
            Assert.Equal(1m, line.UnitAmount);
            Assert.Equal("Primary Location", line.Location.Name);
            // -2 at 1.00 takes 2.00 out and nothing comes in, so the build is 2.00 out of balance.
            Assert.Equal(2m, build.OutOfBalance);

            var messages = new List<IUIValidationResult>();
            context.ProcessValidationMessages += args => { messages.AddRange(args.ValidationMessages); args.Proceed = false; };
            context.SetContainerContents += args => ((BuildItemsContainer)args.Container).BuildItemEvent = build.BusinessObject;
            Assert.Throws<HuxleyUIException>(() => context.ProcessContainerObject());
            // The single message is raised on the line list as a whole.
            Assert.Equal("UIBuildItemLineList", messages.Single().PropertyName);
        }

        [Fact]
        public void AnItemTakesTheUnitPriceItWasLastBilledAtAsItsLastCost()
        {
            var companyFile = Start.SignIn("LastCost");
            // 10 in at 2.00 on the stocked item.
            var itemId = SalesTests.StockedItem(companyFile, "W-1", 10m, "GST", 10m, 2m);
            var supplier = CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Acme");
            // 10 more billed at 3.00. The average becomes (20 + 30) / 20 = 2.50, but the last cost
            // checked below is 3.00.
            PurchasesTests.SaveItemBill(companyFile, supplier, itemId, 10m, 3m);

            var row = new UIItemSummary(((ItemListContext)companyFile.GetNewContext(UIViewType.ItemList)).GetContainerObject().ItemList.Single());
            Assert.Equal(3m, row.LastCost);
            Assert.Equal(3m, LoadItem(companyFile, itemId).PurchasedItem.LastPurchasedPrice);
            // The next bill of the item starts at that price, once the loader has refreshed the item lookups.
            companyFile.RefreshCache(new[] { SetType.PurchasedItem });
            var bill = PurchasesTests.NewItemBill((EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase), supplier, itemId);
            Assert.Equal(3m, ((UIPurchaseEventItemLine)bill.Lines.Single()).UnitAmount);
        }

        [Fact]
        public void SetsItemPricesFromTheList()
        {
            var companyFile = Start.SignIn("Prices");
            var itemId = NewItem(companyFile, "W-1", "Widget", item => item.SoldItem.BaseSellingPrice = 5m);
            // 4 in at 2.00, so the average cost is 2.00.
            Adjust(companyFile, itemId, 4m, 2m);

            var context = (SetItemPricesListContext)companyFile.GetNewContext(UIViewType.SetItemPricesList);
            var row = new UISetItemPricesList(context.GetNewContainerObject().ItemPriceList.Single());
            Assert.Equal(2m, row.AvgCost);
            // Changing the current price marks the row dirty.
            row.CurrentPrice = 6.25m;
            Assert.True(row.IsDirty);
            context.SetContainerContents += args =>
            {
                // The edited price is copied onto the business object's SellPrice when the
                // container is filled, and only this row is saved.
                row.BusinessObject.SellPrice = row.CurrentPrice;
                ((SetItemPricesListContainer)args.Container).ItemPriceList = new List<ISetItemPriceSummary> { row.BusinessObject };
            };
            context.ProcessContainerObject();

            // Saving the list sets the item's base selling price, and a fresh list shows the new
            // price.
            Assert.Equal(6.25m, LoadItem(companyFile, itemId).SoldItem.BaseSellingPrice);
            Assert.Equal(6.25m, ((SetItemPricesListContext)companyFile.GetNewContext(UIViewType.SetItemPricesList)).GetNewContainerObject().ItemPriceList.Single().SellPrice);
        }

        /// <summary>
        /// Creates an item that is bought, sold and inventoried, with its accounts, through the
        /// item screen's context.
        /// </summary>
        internal static int NewItem(IUICompanyFile companyFile, string number, string name, Action<UIItem> edit = null)
        {
            // Each call opens a fresh context and builds the item on a new container's Item.
            var context = (ItemContext)companyFile.GetNewContext(UIViewType.Item);
            var item = new UIItem(context.GetNewContainerObject().Item);
            item.SetContext(context);
            item.ItemNumber = number;
            item.ItemName = name;
            item.IsBought = true;
            item.IsSold = true;
            item.IsInventory = true;
            // Accounts are found by number through Account, which refreshes the account cache
            // first.
            item.InventoryAccount = Account(companyFile, context, "1-1400");
            item.IncomeAccount = Account(companyFile, context, "4-1000");
            item.CostOfSalesAccount = Account(companyFile, context, "5-1000");
            item.ExpenseAccount = Account(companyFile, context, "5-1000");
            // The caller's edit runs after these defaults, so it can clear or replace any of them.
            edit?.Invoke(item);
            context.SetContainerContents += args => ((ItemContainer)args.Container).Item = item.BusinessObject;
            context.ProcessContainerObject();
            // The id is read from the business object after the save.
            return item.BusinessObject.Id;
        }

        /// <summary>
        /// Loads the item by id, applies the edit and saves it, returning the SaveResult;
        /// HasBeenEdited tells whether anything was stored.
        /// </summary>
        internal static SaveResult EditItem(IUICompanyFile companyFile, int id, Action<UIItem> edit)
        {
            var context = (ItemContext)companyFile.GetNewContext(UIViewType.Item);
            var loaded = context.GetContainerObject(id);
            var item = new UIItem(loaded.Item);
            item.SetContext(context);
            edit(item);
            // The container gets both the edited item and the registers loaded with it.
            context.SetContainerContents += args =>
            {
                ((ItemContainer)args.Container).Item = item.BusinessObject;
                ((ItemContainer)args.Container).ItemRegisters = loaded.ItemRegisters;
            };
            return context.ProcessContainerObject();
        }

        /// <summary>
        /// Each call opens a fresh context, so the item is read as stored.
        /// </summary>
        internal static UIItem LoadItem(IUICompanyFile companyFile, int id)
        {
            var context = (ItemContext)companyFile.GetNewContext(UIViewType.Item);
            var item = new UIItem(context.GetContainerObject(id).Item);
            item.SetContext(context);
            return item;
        }

        /// <summary>
        /// Records an adjustment of one item to the inventory adjustments account, at the given
        /// unit cost or, without one, at the cost the line takes from the stock.
        /// </summary>
        internal static UIInventoryAdjustmentEvent Adjust(IUICompanyFile companyFile, int itemId, decimal quantity, decimal? unitCost)
        {
            var context = (AdjustInventoryContext)companyFile.GetNewContext(UIViewType.AdjustInventory);
            var adjustment = NewAdjustment(context, itemId, quantity, unitCost);
            // The adjustments account 5-3000 goes on the only line; without an account the save is
            // refused, as the rules test shows.
            adjustment.Lines.Single().Account = AccountLookup(context, "5-3000");
            context.SetContainerContents += args => ((AdjustInventoryContainer)args.Container).InventoryAdjustmentEvent = adjustment.BusinessObject;
            context.ProcessContainerObject();
            // The saved facade is returned so callers can read its event number, lines and Id.
            return adjustment;
        }

        /// <summary>
        /// Builds an adjustment without saving it; callers subscribe the context's events and
        /// process it themselves.
        /// </summary>
        private static UIInventoryAdjustmentEvent NewAdjustment(AdjustInventoryContext context, int itemId, decimal quantity, decimal? unitCost)
        {
            var adjustment = new UIInventoryAdjustmentEvent(context.GetNewContainerObject().InventoryAdjustmentEvent);
            adjustment.SetContext(context);
            adjustment.Memo = "Stock take";
            adjustment.Lines.AddNew();
            var line = adjustment.Lines.Single();
            // The item is chosen through a lookup built from its id.
            line.ItemLookup = line.BuildLookup<UIItemLookup, IItemLookup>(itemId);
            line.UnitCount = quantity;
            // Without a unit cost the line keeps the one it takes from the stock, for example 2.50
            // for 10 worth 25.00.
            if (unitCost.HasValue)
            {
                line.UnitAmount = unitCost.Value;
            }
            return adjustment;
        }

        /// <summary>
        /// Reads the context's account lookup data and binds the account with the given number to
        /// that context. Single throws if the number is missing or repeated.
        /// </summary>
        private static UIAccountLookup AccountLookup(IUIContext context, string identifier)
        {
            Assert.True(context.TryGetLookupData<IAccountLookup>(out var lookups));
            var lookup = new UIAccountLookup(lookups.Single(a => a.Identifier == identifier));
            lookup.SetContext(context);
            return lookup;
        }

        /// <summary>
        /// Refreshes the account sets, finds the account by number in the company file's lookup
        /// data, loads the full account and wraps it for the given context.
        /// </summary>
        internal static UIAccount Account(IUICompanyFile companyFile, IUIContext context, string identifier)
        {
            companyFile.RefreshCache(new[] { SetType.Account, SetType.AccountSet });
            Assert.True(companyFile.TryGetLookupData<IAccountLookup>(out var lookups));
            Assert.True(companyFile.TryGetReferenceObject<IAccount>(lookups.Single(a => a.Identifier == identifier).Id, out var account));
            var uiAccount = new UIAccount(account);
            uiAccount.SetContext(context);
            return uiAccount;
        }
    }
}
