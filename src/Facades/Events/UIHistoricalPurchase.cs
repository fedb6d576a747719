/*
 * Presents a historical purchase event to the UI as a one-line transaction, and the constructor
 * rejects any event whose IsHistorical flag is false. TotalIncludingTax, TaxTotal, TaxCode and Job
 * all forward to a single UIHistoricalPurchaseLine built from the first business line. Setting
 * TotalIncludingTax hands the gross to that line, whose tax recalculation splits it into net and
 * tax. The tax information list exposes that same line as its only item.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Bank.UILabels;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using System.Linq;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIHistoricalPurchase : UIPurchaseEvent, IUITaxInformationList
    {
        private UIHistoricalPurchaseLine _line;

        public UIHistoricalPurchase(IPurchaseEvent busObj)
            : base(busObj)
        {
            if (!busObj.IsHistorical)
            {
                throw new ArgumentException("Not a historical purchase.");
            }
        }

        /// <summary>
        /// Although UIHistorical Objects supports multiple lines, we only support a single line
        /// </summary>
        private UIHistoricalPurchaseLine line
        {
            get
            {

                // Builds the wrapper on first access. It re-runs the historical setup when the
                // business line's effective tax no longer matches the wrapper's TaxAmount.
                // Lines.First() throws InvalidOperationException when the event has no lines.
                if (_line == null || ((IPurchaseEventHistoricalLine)BusinessObject.Lines.First()).TaxTransaction != null && ((IPurchaseEventHistoricalLine)BusinessObject.Lines.First()).TaxTransaction.EffectiveTaxAmount.Value != _line.TaxAmount)
                {

                    if (_line == null)
                    {
                        _line = BuildUIObject<IPurchaseEventHistoricalLine, UIHistoricalPurchaseLine>((IPurchaseEventHistoricalLine)BusinessObject.Lines.First());
                        _line.InjectParentUIEvent(this);
                        var line = (IPurchaseEventHistoricalLine)BusinessObject.Lines.First();
                        // The starting gross is net plus effective tax, so net 100 with tax 10
                        // gives 110. Without a tax transaction the gross equals the net amount.
                        _line.TotalIncludingTax = line.Amount.Value + (line.TaxTransaction != null ? line.TaxTransaction.EffectiveTaxAmount.Value : 0);
                    }

                    _line.SetupHistoricalLine(this.DateOccurred, _line.BusinessObject);
                }

                return _line;
            }
        }

        /// <summary>
        /// This is the amount inclusive of not inclusive of tax depending on tax code.  It is normally set.
        /// </summary>
        [MultiCurrencyAmountMapping("Amount")]
        public decimal TotalIncludingTax
        {
            get
            {
                return line.TotalIncludingTax;
            }

            set
            {
                // The gross is stored on the line before Amount is assigned, because the line's
                // tax recalculation reads TotalIncludingTax as the gross to split. An unchanged
                // value skips recalculation entirely.
                if (value != line.TotalIncludingTax)
                {
                    line.TotalIncludingTax = value;
                    line.Amount = value;
                }
            }
        }

        [MultiCurrencyAmountMapping("TaxAmount")]
        public decimal TaxTotal { get { return line.TaxAmount; } }

        public UITaxCode TaxCode
        {
            get
            {
                return line.TaxCode;
            }

            set
            {
                if (line.TaxCode != value)
                {
                    line.TaxCode = value;
                }
            }
        }

        public UIJob Job
        {
            get
            {
                return line.Job;
            }

            set
            {
                if (line.Job != value)
                {
                    line.Job = value;
                }
            }
        }

        [MultiCurrencyAmountMapping("CurrentBalance")]
        public decimal? SupplierBalance
        {
            get
            {
                // Null when no supplier card is set; otherwise the card's current balance is
                // shown.
                if (Card != null)
                {
                    return Card.CurrentBalance;
                }

                return null;
            }
        }

        public IEnumerable<IUITaxInfomationListItem> GetListItems()
        {
            // Always a single-element list, matching the one-line model of this event.
            return new IUITaxInfomationListItem[] { line };
        }
    }
}
