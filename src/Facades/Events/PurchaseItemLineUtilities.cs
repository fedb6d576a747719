/*
 * Static helpers for purchase item lines: they derive a unit price from a line amount and
 * discount, get a unit's tax from the tax service, and turn a tax-exclusive unit amount into a
 * tax-inclusive one by building on GetUnitTaxAmount.
 */
using System;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    internal static class PurchaseItemLineUtilities
    {
        /// <summary>
        /// Calculate unit price based on the amount, unit count and discount.
        /// </summary>
        internal static decimal CalcUnitPrice(decimal unitCount, decimal amount, decimal discount)
        {
            // Both guards return zero instead of dividing by zero: a zero unit count, or a 100
            // percent discount, which makes 1 - discount / 100 zero.
            if (unitCount == 0 || discount == 100)
            {
                return 0;
            }

            // Reverses the discount per unit and rounds to six places, for example amount 90, 2
            // units and discount 10 give 90 / 2 / 0.9 = 50.
            var result = decimal.Round(amount / unitCount / (1 - discount / 100), 6, MidpointRounding.AwayFromZero);
            return result;
        }

        internal static decimal GetUnitTaxAmount(decimal actual, bool isTaxExclusive, UITaxCode taxCode,
            ITaxServiceLocal taxService)
        {
            decimal taxAmount = 0;

            // Without a tax code or tax service, the tax stays zero.
            if (taxCode != null && taxService != null)
            {
                taxAmount =
                    taxService.CreateTaxTransaction(taxCode.BusinessObject, DateUtility.TodayForClient(), actual,
                        isTaxExclusive, true, null).EffectiveTaxAmount.Value;
            }

            return taxAmount;
        }

        internal static decimal GetInclusiveUnitAmount(decimal exclusiveUnitAmount, UITaxCode taxCode,
            ITaxServiceLocal taxService)
        {
            // The amount is passed as tax-exclusive, so the returned tax is added on top.
            var taxAmount = GetUnitTaxAmount(exclusiveUnitAmount, true, taxCode, taxService);
            return decimal.Round(exclusiveUnitAmount + taxAmount, 6, MidpointRounding.AwayFromZero);
        }

        internal static decimal GetUnitPrice(bool useInventoryPrice, decimal standardCost, decimal lastPurchasedPrice)
        {
            return useInventoryPrice ? standardCost : lastPurchasedPrice;
        }
    }
}
