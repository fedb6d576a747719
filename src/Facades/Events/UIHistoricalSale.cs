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

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// A historical (opening-balance) sale with a single line. It also rejects VAT and Services tax
    /// codes.
    /// </summary>
    public class UIHistoricalSale : UISaleEvent, IUITaxInformationList
    {
        private UIHistoricalSaleLine _line;

        public UIHistoricalSale(ISaleEvent busObj)
            : base(busObj)
        {
            // Only historical events have the single-line layout this class relies on.
            if (!busObj.IsHistorical)
            {
                throw new ArgumentException("Not a historical sale.");
            }
        }

        /// <summary>
        /// Although UIHistorical Objects supports multiple lines, we only support a single line
        /// </summary>
        private UIHistoricalSaleLine line
        {
            get
            {
                // The wrapper is rebuilt when the stored effective tax differs from the cached
                // line's tax. This fails if the sale has no lines.
                if (_line == null || ((ISaleEventHistoricalLine)BusinessObject.Lines.First()).TaxTransaction != null && ((ISaleEventHistoricalLine)BusinessObject.Lines.First()).TaxTransaction.EffectiveTaxAmount.Value != _line.TaxAmount)
                {
                    if (_line == null)
                    {
                        _line = BuildUIObject<ISaleEventHistoricalLine, UIHistoricalSaleLine>((ISaleEventHistoricalLine)BusinessObject.Lines.First());
                        _line.InjectParentUIEvent(this);
                        var line = (ISaleEventHistoricalLine)BusinessObject.Lines.First();
                        // TotalIncludingTax is seeded from the stored net plus tax, because it is
                        // not persisted and tax recalculation reads it.
                        _line.TotalIncludingTax = line.Amount.Value + (line.TaxTransaction != null ? line.TaxTransaction.EffectiveTaxAmount.Value : 0);
                    }

                    _line.SetupHistoricalLine(DateOccurred, _line.BusinessObject);
                }

                return _line;
            }
        }

        /// <summary>
        /// This is the amount inclusive of not inclusive of tax depending on tax code.  It is normally set.
        /// </summary>
        [MultiCurrencyAmountMapping(typeof(UIHistoricalSaleLine), "Amount")]
        public decimal TotalIncludingTax
        {
            get
            {
                return line.TotalIncludingTax;
            }

            set
            {
                if (value != line.TotalIncludingTax)
                {
                    // The order matters: the line's Amount setter computes tax from
                    // TotalIncludingTax, so that must be assigned first.
                    line.TotalIncludingTax = value;
                    line.Amount = value;
                }
            }
        }

        [MultiCurrencyAmountMapping(typeof(UITaxTransaction), "EffectiveTaxAmount")]
        public decimal TaxTotal { get { return line.TaxAmount; } }

        /// <summary>
        /// Each line in the Historical Sale should have the same TaxCode in the UI
        /// To enforce this, we ensure TaxCode is set via the Sale Event so that all
        /// lines have access to the same value.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIHistoricalSaleLine), "TaxCode", true)]
        public UITaxCode TaxCode 
        { 
            get 
            {
                return line.TaxCode;
            }

            set 
            {
                // Change is raised here as well as on the line, so bindings on the sale itself
                // refresh.
                if (line.TaxCode != value)
                {
                    line.TaxCode = value;
                    InvokeUIPropertyChanged("TaxCode");
                }
            }
        }

        /// <summary>
        /// The main UIHistoricalSale model also has a UIJob model exposed.  It is not
        /// shown in the UI, though the line contains the value. By exposing this property,
        /// UIFacades can remove the iterator complexity when dealing with jobs and
        /// do not need to worry about ensuring all the lines in a transaction have the
        /// same job set.
        /// </summary>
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

        [MultiCurrencyAmountMapping(typeof(UICard), "CurrentBalance")]
        public decimal? CustomerBalance
        {
            get
            {
                // This reads CardEntity, unlike the purchase, which reads Card. It is null when no
                // customer is set.
                if (CardEntity != null)
                {
                    return CardEntity.CurrentBalance.Value;
                }

                return null;
            }
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            if (this.ExtendUIValidationResultsShouldValidateProperty(wrappedPropertyName, "TaxCode"))
            {
                // VAT and Services tax codes are a fatal error on a historical sale. A null tax
                // code passes this check.
                if (this.TaxCode != null && (this.TaxCode.CodeType == TaxCodeType.VAT || this.TaxCode.CodeType == TaxCodeType.Services))
                {
                    results.Add(new UIValidationResult(this, "TaxCode", Severity.FatalError, API.Enums.UIValidationCode.TaxCodeNotAllowed));
                }
            }
            return base.ExtendUIValidationResults(results, wrappedPropertyName);
        }

        public IEnumerable<IUITaxInfomationListItem> GetListItems()
        {
            // There is always exactly one item, matching the single-line rule.
            return new IUITaxInfomationListItem[] { line };
        }
    }
}
