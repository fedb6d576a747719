using System;
using System.Collections.Generic;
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
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    public class InventoryTests
    {
        [Fact]
        public void CreatesAnItemAndANewContextLoadsIt()
        {
            var companyFile = Start.SignIn("Items");
            var context = (ItemContext)companyFile.GetNewContext(UIViewType.Item);
            var item = new UIItem(context.GetNewContainerObject().Item);
            item.SetContext(context);

            item.ItemNumber = " W-100 ";
            item.ItemName = "Widget";
            item.IsBought = true;
            item.IsSold = true;
            item.IsInventory = true;
            item.InventoryAccount = Account(companyFile, context, "1-1400");
            item.IncomeAccount = Account(companyFile, context, "4-1000");
            item.CostOfSalesAccount = Account(companyFile, context, "5-1000");
            item.SoldItem.BaseSellingPrice = 12.5m;
            var id = Save(context, item.BusinessObject);

            var reloaded = new UIItem(((ItemContext)companyFile.GetNewContext(UIViewType.Item)).GetContainerObject(id).Item);
            Assert.Equal("W-100", reloaded.ItemNumber);
            Assert.Equal("Widget", reloaded.ItemName);
            Assert.True(reloaded.IsBought && reloaded.IsSold && reloaded.IsInventory);
            Assert.Equal(12.5m, reloaded.BusinessObject.SoldItem.BaseSellingPrice);
        }

        internal static UIAccount Account(IUICompanyFile companyFile, IUIContext context, string identifier)
        {
            companyFile.RefreshCache(new[] { SetType.Account, SetType.AccountSet });
            Assert.True(companyFile.TryGetLookupData<IAccountLookup>(out var lookups));
            Assert.True(companyFile.TryGetReferenceObject<IAccount>(lookups.Single(a => a.Identifier == identifier).Id, out var account));
            var uiAccount = new UIAccount(account);
            uiAccount.SetContext(context);
            return uiAccount;
        }

        /// <summary>
        /// Saves the way a screen does: the context hands an empty container to fill.
        /// </summary>
        internal static int Save(ItemContext context, IItem item)
        {
            context.SetContainerContents += args => ((ItemContainer)args.Container).Item = item;
            context.ProcessContainerObject();
            return item.Id;
        }
    }
}
