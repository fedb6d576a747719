// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Builds what a container service hands back: the container and every object set whose
    /// caller's version differs from the stored one (or that the caller asks for whole with a
    /// count of -1). Versions are compared the way the client cache computes them.
    /// </summary>
    public static class CompositeBuilder
    {
        private enum Kind
        {
            Section,
            Reference,
            Lookup,
        }

        // Set type, where its rows are stored, the row type, how it is sent, and the section name.
        private static readonly (SetType SetType, SetType Source, Type RowType, Kind Kind, string Section)[] Sets =
        {
            (SetType.Company, SetType.Company, typeof(ICompany), Kind.Section, "Company"),
            (SetType.CompanyPreference, SetType.CompanyPreference, typeof(IIntCompanyPreferences), Kind.Section, "CompanyPreferences"),
            (SetType.CompanySettings, SetType.CompanySettings, typeof(IIntCompanySettings), Kind.Section, "CompanySettings"),
            (SetType.AccountingProperties, SetType.AccountingProperties, typeof(IAccountingProperties), Kind.Section, "AccountingProperties"),
            (SetType.UserPreferences, SetType.UserPreferences, typeof(IUserPreferences), Kind.Section, "UserPreferences"),
            (SetType.DefaultAccount, SetType.DefaultAccount, typeof(IDefaultAccountSetting), Kind.Section, "DefaultAccounts"),
            (SetType.AccountSet, SetType.AccountSet, typeof(IAccount), Kind.Reference, null),
            (SetType.TaxCodeSet, SetType.TaxCodeSet, typeof(ITaxCode), Kind.Reference, null),
            (SetType.Account, SetType.AccountSet, typeof(IAccountLookup), Kind.Lookup, null),
            (SetType.TaxCode, SetType.TaxCodeSet, typeof(ITaxCodeLookup), Kind.Lookup, null),
            (SetType.CategoryItem, SetType.CategorySet, typeof(ICategoryLookup), Kind.Lookup, null),
            (SetType.CurrencySetSet, SetType.CurrencySetSet, typeof(ICurrency), Kind.Reference, null),
            (SetType.CurrencyItem, SetType.CurrencySetSet, typeof(ICurrencyLookup), Kind.Lookup, null),
            (SetType.Location, SetType.Location, typeof(ILocationLookup), Kind.Lookup, null),
            (SetType.PriceLevelItem, SetType.PriceLevelItem, typeof(IPriceLevelLookup), Kind.Lookup, null),
            (SetType.PurchasedItem, SetType.ItemItem, typeof(IPurchasedItemLookup), Kind.Lookup, null),
            (SetType.SupplierBuyingDetail, SetType.CardItemWithPriceLevels, typeof(ISupplierBuyingDetailsLookup), Kind.Lookup, null),
            (SetType.SoldItem, SetType.ItemItem, typeof(ISoldItemLookup), Kind.Lookup, null),
            (SetType.SoldItemPriceMatrixLine, SetType.SoldItemPriceMatrixLine, typeof(ISoldItemPriceMatrixLineLookup), Kind.Lookup, null),
            (SetType.CustomerSellingDetail, SetType.CardItemWithPriceLevels, typeof(ICustomerSellingDetailsLookup), Kind.Lookup, null),
            (SetType.CashPaymentItem, SetType.CardItemWithPriceLevels, typeof(ICashPaymentCardExtras), Kind.Lookup, null),
        };

        /// <summary>
        /// The composite for a container. With includeMissingSections the company records the
        /// caller does not hold yet come too (as after sign-in); otherwise only the sets asked
        /// for. anythingWasStale tells whether any set was sent.
        /// </summary>
        public static ICompositeObject<T> Build<T>(StandInCompanyFile companyFile, IEnumerable<IObjectSetVersion> objectSetVersions, T container, bool includeMissingSections, out bool anythingWasStale)
            where T : class, IObjectContainer
        {
            var requested = (objectSetVersions ?? Enumerable.Empty<IObjectSetVersion>())
                .GroupBy(v => v.SetType).ToDictionary(g => g.Key, g => g.First());
            var values = new Dictionary<string, object>
            {
                { "ObjectContainer", container },
            };
            var lookupData = new Dictionary<SetType, IEnumerable<ILookupKey>>();
            var referenceData = new Dictionary<SetType, IEnumerable<IBusinessObject>>();
            var setDetails = new Dictionary<SetType, ObjectSetDetails>();
            anythingWasStale = false;

            foreach (var set in Sets)
            {
                var isRequested = requested.TryGetValue(set.SetType, out var version);
                if (!isRequested && !(includeMissingSections && set.Kind == Kind.Section))
                {
                    continue;
                }

                var rows = Rows(companyFile, set.Source);
                if (isRequested && version.Count != -1 && IsCurrent(version, rows, set.Kind != Kind.Section))
                {
                    continue;
                }

                anythingWasStale = true;
                switch (set.Kind)
                {
                    case Kind.Section:
                        values[set.Section] = set.SetType == SetType.DefaultAccount
                            ? (object)rows.Cast<IDefaultAccountSetting>().ToList()
                            : rows.FirstOrDefault();
                        break;
                    case Kind.Reference:
                        referenceData[set.SetType] = rows.Select(r => (IBusinessObject)Record.Project(r, set.RowType, Record.Interfaces(r).Concat(new[] { typeof(IRowVersion) }).ToArray())).ToList();
                        setDetails[set.SetType] = new ObjectSetDetails();
                        break;
                    case Kind.Lookup:
                        lookupData[set.SetType] = rows.Select(r => (ILookupKey)Record.Project(r, set.RowType, typeof(IRowVersion))).ToList();
                        setDetails[set.SetType] = new ObjectSetDetails();
                        break;
                }
            }

            values["LookupData"] = lookupData;
            values["ReferenceData"] = referenceData;
            values["SetDetailsMap"] = setDetails;
            return Record.Create<ICompositeObject<T>>(values);
        }

        private static List<object> Rows(StandInCompanyFile companyFile, SetType source)
        {
            if (source == SetType.SoldItemPriceMatrixLine)
            {
                // The price matrix lines of every sold item, each naming the item it prices.
                return companyFile.Data.List<IItem>(SetType.ItemItem).Where(i => i.SoldItem != null)
                    .SelectMany(i => i.SoldItem.PriceMatrix.Select((line, index) => (object)Record.Create<ISoldItemPriceMatrixLine>(new Dictionary<string, object>(Record.Values(line))
                    {
                        ["Id"] = i.Id * 100 + index + 1,
                        ["SoldItemId"] = i.Id,
                        ["ChangeCtr"] = Record.Get<byte[]>(i, "ChangeCtr"),
                    })))
                    .ToList();
            }
            if (source == SetType.TaxCodeSet)
            {
                return TaxService.Codes(companyFile.Data).Cast<object>().ToList();
            }
            var rows = companyFile.Data.List<object>(source);
            if (source == SetType.UserPreferences)
            {
                // Only the signed-in user's preferences go to the client.
                rows = rows.Where(r => ((IUserPreferences)r).UserRecordId == companyFile.UserId);
            }
            return rows.ToList();
        }

        /// <summary>
        /// The client takes the highest ChangeCtr of rows that carry one (every row sent carries
        /// its own, so an edit makes the set stale), the row count and (for lookup and reference
        /// sets, not sections such as the default accounts) the highest id.
        /// </summary>
        private static bool IsCurrent(IObjectSetVersion version, List<object> rows, bool isList)
        {
            var rowVersion = rows.Count > 0
                ? rows.Max(r => RowVersion.ToNumber(Record.Get<byte[]>(r, "ChangeCtr")))
                : 0;
            var maxId = rows.Count > 0 ? rows.Max(r => Record.Get<int>(r, "Id")) : 0;
            return version.RowVersion == rowVersion
                && version.Count == rows.Count
                && (!isList || version.MaxRecordId == maxId);
        }
    }
}
