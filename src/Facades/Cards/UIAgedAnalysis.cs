/*
 * Wraps an aged-analysis business object for display, turning its card name, days-to-pay and
 * balances into strings and exposing its transactions as UIAgedTransactionItem wrappers. The
 * constructor sets Transactions once as a deferred LINQ projection, so every enumeration creates
 * fresh item wrappers. BalanceDue and the four period totals each enumerate that sequence again.
 * Each string property returns an empty string when no business object is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Presentation.PresentationEntities;
using VALNEVIK.Huxley.API.Purchasing.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Decorators.Application.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Currency;
using VALNEVIK.Huxley.UI.Model.Facades.Sales;
using VALNEVIK.Huxley.UI.Model.Mapping.Application.Cards;
using VALNEVIK.Huxley.UI.Model.Mapping.Application.Common;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.UI.Resources.UIExceptions;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UIAgedAnalysis : UIObject<IAgedAnalysis>
    {
        /// <summary>
        /// Chains with a null analysis, so Transactions becomes an empty sequence rather than null.
        /// </summary>
        public UIAgedAnalysis() : this(default(IAgedAnalysis))
        {

        }

        public UIAgedAnalysis(IAgedAnalysis analysis)
            : base(analysis)
        {
            // A null analysis or a null transaction list gives an empty sequence, so the period
            // totals sum to 0 instead of throwing.
            Transactions = analysis == null || analysis.Transactions == null
                ? Enumerable.Empty<UIAgedTransactionItem>()
                : analysis.Transactions.Select(item => new UIAgedTransactionItem(item));
        }

        public string CardName
        {
            get 
            {
                if (BusinessObject != null && BusinessObject.CardName != null)
                {
                    // ToUpper follows the current culture's casing rules.
                    return BusinessObject.CardName.ToUpper();
                }

                return string.Empty;
            }
        }

        public string AverageDaysToPay
        {
            get
            {
                if (BusinessObject != null)
                {
                    // The invariant culture keeps the digits free of locale-specific formatting.
                    return BusinessObject.AverageDaysToPay.ToString(CultureInfo.InvariantCulture);
                }

                return string.Empty;
            }
        }

        public string BalanceDue
        {
            get
            {
                if (BusinessObject != null)
                {
                    if (Transactions != null)
                    {
                        // Only items whose due date has passed (DaysUntilDue below 0) are summed;
                        // an item with no due date yields null, and null < 0 is false, so it is
                        // left out. Example: 100 due 3 days ago plus 50 due in 5 days gives 100,
                        // shown as currency with two decimals.
                        return Transactions.Where(x => x.DaysUntilDue < 0).Sum(x => x.BusinessObject.BalanceDue).ToString("C2");
                    }
                }

                return string.Empty;
            }
        }

        public string CurrentBalance
        {
            get
            {
                if (BusinessObject != null)
                {
                    return BusinessObject.CurrentBalance.ToString("C2");
                }

                return string.Empty;
            }
        }

        public string CardIdentifier
        {
            get
            {
                if (BusinessObject != null && BusinessObject.CardIdentifier != null)
                {

                    return BusinessObject.CardIdentifier;
                }

                return string.Empty;
            }
        }

        public IEnumerable<UIAgedTransactionItem> Transactions { get; private set; }

        public bool IsCreditOnHold
        {
            get
            {
                // Only a receivable analysis carries a credit-hold flag; any other analysis type
                // reads as not on hold.
                var analysis = BusinessObject as IAgedReceivableAnalysis;
                return analysis != null && analysis.IsOnCreditHold;
            }
        }

        /// <summary>
        /// Each total re-enumerates Transactions, and each item value resolves the currency again
        /// through GetAmount, so every read repeats that work.
        /// </summary>
        public decimal Period1Total { get { return Transactions.Sum(t => t.Period1Value); } }
        public decimal Period2Total { get { return Transactions.Sum(t => t.Period2Value); } }
        public decimal Period3Total { get { return Transactions.Sum(t => t.Period3Value); } }
        public decimal Period4Total { get { return Transactions.Sum(t => t.Period4Value); } }

    }
}
