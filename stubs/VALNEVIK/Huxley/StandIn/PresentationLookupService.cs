// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Lookup rows made from the stored records they stand for; null when there is no such
    /// record. Item and location rows carry the stock on hand from the inventory movements.
    /// </summary>
    public class PresentationLookupService : StandInService, IPresentationLookupService
    {
        public PresentationLookupService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IAccountLookup GetAccountLookupById(int id)
        {
            return Lookup<IAccountLookup>(SetType.AccountSet, id);
        }

        public ICardLookup GetCardLookupById(int id)
        {
            return Lookup<ICardLookup>(SetType.CardItemWithPriceLevels, id);
        }

        public ICommentLookup GetCommentLookupById(int id)
        {
            return Lookup<ICommentLookup>(SetType.CommentItem, id);
        }

        public ILocationLookup GetLocationLookupById(int id)
        {
            return Lookup<ILocationLookup>(SetType.Location, id);
        }

        public IShippingMethodLookup GetShippingMethodLookupById(int id)
        {
            return Lookup<IShippingMethodLookup>(SetType.ShippingMethod, id);
        }

        public IPayrollCategoriesLookup GetPayrollCategoryLookupById(int id)
        {
            return Lookup<IPayrollCategoriesLookup>(SetType.PayrollCategory, id);
        }

        public IReferralSourceLookup GetReferralSourceLookupById(int id)
        {
            return Lookup<IReferralSourceLookup>(SetType.ReferralSource, id);
        }

        public IPaymentMethodLookup GetPaymentMethodLookupById(int id)
        {
            return Lookup<IPaymentMethodLookup>(SetType.PaymentMethod, id);
        }

        public ITaxTableLookup GetTaxTableLookupById(int id)
        {
            return Lookup<ITaxTableLookup>(SetType.TaxTable, id);
        }

        public ISuperannuationFundLookup GetSuperannuationFundLookupById(int id)
        {
            return Lookup<ISuperannuationFundLookup>(SetType.SuperannuationFund, id);
        }

        public IItemLookup GetItemLookupById(int id)
        {
            var item = Data.Get<IItem>(SetType.ItemItem, id);
            return item == null ? null : ItemLookup(Data, item);
        }

        public ICategoryLookup GetCategoryLookupById(int id)
        {
            return Lookup<ICategoryLookup>(SetType.CategorySet, id);
        }

        public ICurrencyLookup GetCurrencyLookupById(int id)
        {
            return Lookup<ICurrencyLookup>(SetType.CurrencySetSet, id);
        }

        public ICustomListValueLookup GetCustomListValueLookupById(int id)
        {
            return Lookup<ICustomListValueLookup>(SetType.CustomListValue, id);
        }

        public IEmploymentClassificationLookup GetEmploymentClassificationLookupById(int id)
        {
            return Lookup<IEmploymentClassificationLookup>(SetType.EmploymentClassificationItem, id);
        }

        public IJobLookup GetJobLookupById(int id)
        {
            return Lookup<IJobLookup>(SetType.JobItem, id);
        }

        /// <summary>
        /// A time billing activity as a row of the item-or-activity list of a time billing line.
        /// </summary>
        public IItemActivityLookup GetTimeBillingSaleActivityLookupById(int activityId)
        {
            var activity = Data.Get<object>(SetType.ActivityItem, activityId);
            return activity == null ? null : ItemActivity(activityId, Record.Get<string>(activity, "Identifier"), Record.Get<string>(activity, "Name"), !Record.Get<bool>(activity, "IsInactive"), null, TimeBillingSaleType.Activity);
        }

        /// <summary>
        /// An item as a row of the item-or-activity list of a time billing line, with its stock on hand.
        /// </summary>
        public IItemActivityLookup GetTimeBillingSaleItemLookupById(int itemId)
        {
            var item = Data.Get<IItem>(SetType.ItemItem, itemId);
            return item == null ? null : ItemActivity(itemId, item.ItemNumber, item.ItemName, !item.IsInactive, (double)InventoryLedger.OnHand(Data, itemId), TimeBillingSaleType.Item);
        }

        private static IItemActivityLookup ItemActivity(int id, string identifier, string name, bool isActive, double? onHand, TimeBillingSaleType type)
        {
            return Record.Create<IItemActivityLookup>(new Dictionary<string, object>
            {
                { "Id", id },
                { nameof(IItemActivityLookup.Identifier), identifier },
                { nameof(IItemActivityLookup.Name), name },
                { nameof(IItemActivityLookup.IsActive), isActive },
                { nameof(IItemActivityLookup.OnHand), onHand },
                { nameof(IItemActivityLookup.TimeBillingType), type },
            });
        }

        /// <summary>
        /// The lookup row of an item: its names, flags, accounts and stock on hand.
        /// </summary>
        public static IItemLookup ItemLookup(CompanyFileData data, IItem item)
        {
            return Record.Create<IItemLookup>(new Dictionary<string, object>
            {
                { nameof(IItemLookup.Id), item.Id },
                { nameof(IItemLookup.ItemNumber), item.ItemNumber },
                { nameof(IItemLookup.ItemName), item.ItemName },
                { nameof(IItemLookup.ItemDescription), item.ItemDescription },
                { nameof(IItemLookup.UseDescription), item.UseItemDescriptionOnSalesPurchases },
                { nameof(IItemLookup.IsInactive), item.IsInactive },
                { nameof(IItemLookup.IsPurchased), item.IsPurchased },
                { nameof(IItemLookup.IsSold), item.IsSold },
                { nameof(IItemLookup.IsInventoried), item.IsInventoried },
                { nameof(IItemLookup.OnHand), (double)InventoryLedger.OnHand(data, item.Id) },
                { nameof(IItemLookup.IncomeAccountId), item.IncomeAccountId },
                { nameof(IItemLookup.CostOfSalesAccountId), item.CostOfSalesAccountId },
                { nameof(IItemLookup.ExpenseAccountId), item.ExpenseAccountId },
                { nameof(IItemLookup.AssetAccountId), item.AssetAccountId },
                { nameof(IItemLookup.DefaultReceiveLocationId), item.InventoriedItem?.DefaultReceiveLocationId },
                { nameof(IItemLookup.DefaultSellLocationId), item.InventoriedItem?.DefaultSellLocationId },
            });
        }

        private T Lookup<T>(SetType setType, int id) where T : class
        {
            var record = Data.Get<object>(setType, id);
            return record == null ? null : Record.Project<T>(record);
        }
    }
}
