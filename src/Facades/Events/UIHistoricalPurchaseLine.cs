/*
 * Models one line of a historical purchase for the UI, keeping the net amount in the business line
 * and a separate gross in TotalIncludingTax. Changing Amount or TaxCode runs CalculateTaxAmount,
 * which asks the purchase service for a tax transaction on the gross. It then rounds the
 * transaction's components and stores net as gross minus effective tax. Finally it drops the
 * cached TaxTransaction wrapper so the next read rebuilds it. Because IsTaxExclusive is always
 * false, only the tax-inclusive branches ever run. Job, tax transaction and service wrappers are
 * built lazily and cached in fields.
 */
using System;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIHistoricalPurchaseLine : UIPurchaseEventLineBase, IUIEntity<IPurchaseEventHistoricalLine>, IUITaxInfomationListItem
    {
        private IPurchaseEventService _purchaseService;
        private UIJob _job;
        private UITaxTransaction _taxTransaction;
        /// <summary>
        /// Written directly by SetupHistoricalLine, which skips the kind conversion that the
        /// DateOccurred setter applies.
        /// </summary>
        internal DateTime _dateOccurred;

        public UIHistoricalPurchaseLine()
        {
        }

        public UIHistoricalPurchaseLine(IPurchaseEventHistoricalLine PurchaseEventLine)
            : base(PurchaseEventLine)
        {
        }

        public new IPurchaseEventHistoricalLine BusinessObject
        {
            get { return base.BusinessObject as IPurchaseEventHistoricalLine; }
        }

        public void InjectBusinessObject(IPurchaseEventHistoricalLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public IUIMutableAmount AmountMutable
        {
            get
            {
                // Builds a new wrapper over BusinessObject.Amount on each access, so nothing is
                // cached here.
                return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount);
            }
        }


        /// <summary>
        /// If the Tax type is set exclusive then the TotalIncludeTax will be the Amount+TaxAmount.
        /// Otherwise, the TotalIncludingTax should be set from Modal window Balance field.
        /// NOTE : This is an auxiliary property to handle all the calculatiom smoothly, this should not be saved.
        /// </summary>
        public decimal TotalIncludingTax { get; set; }

        /// <summary>
        /// Represents item cost or allocation amount.
        /// NOTE : If the amount is set, recalculate tax.
        /// </summary>
        [MultiCurrencyAmountMapping("Amount")]
        [BusinessEntityPropertyMapping("Amount")]
        public decimal Amount
        {
            get
            {
                return AmountMutable.Value;
            }

            set
            {
                // The current gross is net plus the wrapper's tax total. With net 100 and tax 10,
                // assigning 110 returns at once without recalculating.
                var oldTaxTransactionTotalAmount = TaxTransaction == null ? 0M : TaxTransaction.TotalAmount.Value;
                var oldTaxInclusiveAmount = AmountMutable.Value + oldTaxTransactionTotalAmount;

                if (oldTaxInclusiveAmount == value)
                {
                    return;
                }

                if (IsTaxExclusive)
                {
                    AmountMutable.Value = Decimal.Round(value, 2);
                }

                // Recalculates from TotalIncludingTax, not from value, so callers set
                // TotalIncludingTax first, as UIHistoricalPurchase does.
                CalculateTaxAmount(TaxCode);

                // When no tax transaction results, the rounded value becomes the net; for example,
                // 99.999 is stored as 100.00.
                if (!IsTaxExclusive && TaxTransaction == null)
                {
                    AmountMutable.Value = Decimal.Round(value, 2);
                }
            }
        }

        [BusinessEntityPropertyMapping("JobId")]
        public UIJob Job
        {
            get
            {
                // Built once from JobId and cached. The setter replaces the cache and writes the
                // job's Id, or null, back to the business line.
                if (_job == null)
                {
                    _job = BuildUIObject<IJobService, IJob, UIJob>(BusinessObject.JobId);
                }

                return _job;
            }

            set
            {
                _job = value;

                if (value != null)
                {
                    BusinessObject.JobId = value.Id;
                }
                else
                {
                    BusinessObject.JobId = null;
                }
            }
        }

        public UITaxTransaction TaxTransaction
        {
            get
            {
                // The wrapper is rebuilt when none is cached or when its tax code id differs from
                // the business transaction's. When the business line has no transaction, the
                // cached field is returned unchanged; CalculateTaxAmount clears it to null.
                if (_taxTransaction == null || BusinessObject.TaxTransaction == null || _taxTransaction.BusinessObject.TaxCodeId != BusinessObject.TaxTransaction.TaxCodeId)
                {
                    if (BusinessObject.TaxTransaction != null)
                    {
                        _taxTransaction = BuildUIObject<ITaxTransaction, UITaxTransaction>(BusinessObject.TaxTransaction);
                    }
                }

                return _taxTransaction;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode")]
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")]
        public UITaxCode TaxCode
        {
            get
            {
                // Null whenever the business line carries no tax transaction.
                return BusinessObject.TaxTransaction == null ? null : TaxTransaction.TaxCode;
            }

            set
            {
                if (value != null)
                {
                    // Re-assigning the current code does nothing. Null always recalculates, which
                    // removes the tax and leaves the whole gross as net.
                    if (BusinessObject.TaxTransaction == null || BusinessObject.TaxTransaction.TaxCodeId != value.Id)
                    {
                        this.CalculateTaxAmount(value);
                    }
                }
                else
                {
                    this.CalculateTaxAmount(value);
                }
            }
        }

        /// <summary>
        /// This is calculated field from the operation
        /// </summary>
        [MultiCurrencyAmountMapping(typeof(UITaxTransaction), "EffectiveTaxAmount")]
        public decimal TaxAmount
        {
            get
            {
                // Uses the transaction's TotalAmount, and is 0 when there is no transaction.
                return TaxTransaction != null ? TaxTransaction.TotalAmount.Value : 0M;
            }
        }

        public DateTime DateOccurred
        {
            get
            {
                return _dateOccurred;
            }

            set
            {
                // Stored with DateTimeKind.Unspecified via ToKind.
                _dateOccurred = value.ToKind(DateTimeKind.Unspecified);
            }
        }

        public bool IsCollected
        {
            get
            {
                return true;
            }
        }

        public bool IsTaxExclusive
        {
            get
            {
                // Always false, so Amount and CalculateTaxableAmount take only their tax-inclusive
                // paths.
                return false;
            }
        }


        protected virtual void PreIsTaxExclusiveSet(decimal taxAmount, bool ChangeIsExlusiveTo)
        {
        }

        /// <summary>
        /// Setup lines only used for historical transactions.
        /// </summary>
        internal void SetupHistoricalLine(DateTime dateOccurred, IPurchaseEventHistoricalLine line)
        {
            _dateOccurred = dateOccurred;
            // Only a line without tax passes its own net through the Amount setter; a taxed line
            // keeps its stored amounts.
            if (line.TaxTransaction == null)
            {
                Amount = line.Amount.Value;
            }
        }

        private void CalculateTaxAmount(UITaxCode taxCode)
        {
            bool isTaxCodeChanged = true;
            decimal? amount = this.TotalIncludingTax;
            // calculate three things
            // 1. Amount
            // 2. TaxCode
            // 3. TaxTransaction

            if (taxCode != null && this.BusinessObject != null && this.BusinessObject.TaxTransaction != null && this.BusinessObject.TaxTransaction.TaxCodeId == taxCode.Id)
            {
                // Stays true unless the business line already has a transaction with this code's
                // id. This flag decides whether the TaxCode change is raised at the end.
                isTaxCodeChanged = false;
            }

            ITaxCode newTaxCode = null;
            if (taxCode != null)
            {
                newTaxCode = taxCode.BusinessObject;
            }

            if (newTaxCode != null)
            {
                var voucher = PurchaseService.SetTax(_parentPurchase.BusinessObject, 0, taxCode.BusinessObject, amount.Value);
                var newTransaction = (voucher.Lines[0] as IPurchaseEventHistoricalLine).TaxTransaction;
                if (newTransaction != null)
                {
                    foreach (var component in newTransaction.Component)
                    {
                        // Tax code component wont round the value due to unit test require it.
                        component.Amount.Value = Decimal.Round(component.Amount.Value, 2, MidpointRounding.AwayFromZero);
                    }
                    // Components are first rounded to two places away from zero, so 2.345 becomes
                    // 2.35. Net is then the gross minus effective tax, so gross 110 with effective
                    // tax 10 stores 100.
                    BusinessObject.Amount.Value = amount.Value - newTransaction.EffectiveTaxAmount.Value;
                    BusinessObject.TaxTransaction = newTransaction;
                }
                else
                {
                    // The code yielded no transaction, so the whole gross becomes net.
                    BusinessObject.Amount.Value = amount.Value;
                    BusinessObject.TaxTransaction = null;
                }
            }
            else
            {
                // Clearing the code removes the tax and leaves the whole gross as net. The Amount
                // setter then sets net from the value when no transaction remains.
                BusinessObject.Amount.Value = amount.Value;
                BusinessObject.TaxTransaction = null;
            }

            // Discards the cached wrapper so the next TaxTransaction read builds one from the new
            // business transaction.
            _taxTransaction = null;
            if (isTaxCodeChanged)
            {
                this.InvokeUIPropertyChanged("TaxCode");
            }
        }

        public void CalculateTaxAmount()
        {
            // Recomputes net and tax from TotalIncludingTax using the line's current tax code.
            CalculateTaxAmount(this.TaxCode);
        }

        UITaxTransactionComponentList IUITaxInfomationListItem.TaxComponents
        {
            // Null when the line has no tax transaction.
            get { return TaxTransaction == null ? null : TaxTransaction.Component; }
        }

        [MultiCurrencyAmountMapping("AmountMutable")]
        decimal IUITaxInfomationListItem.TaxableAmount
        {
            get { return AmountMutable.Value; }
        }

        void IUITaxInfomationListItem.CalculateTaxableAmount()
        {
            if (!IsTaxExclusive)
            {
                // Net is gross minus effective tax, for example 110 - 10 = 100. With no
                // transaction, net equals the gross.
                BusinessObject.Amount.Value = TotalIncludingTax
                                              - (BusinessObject.TaxTransaction == null 
                                                    ? 0 
                                                    : BusinessObject.TaxTransaction.EffectiveTaxAmount.Value);
            }
        }

        #region IUIEntity Members
        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            // Properties mapped to UITaxTransaction, such as the tax components and
            // EffectiveTaxAmount, resolve against the TaxTransaction wrapper. That wrapper is null
            // when the line has no tax.
            if (mapping != null && mapping.MappedType == typeof(UITaxTransaction))
            {
                return this.TaxTransaction;
            }

            return base.GetObjectByMapping(mapping);
        }
        #endregion IUIEntity Members

        private IPurchaseEventService PurchaseService
        {
            get
            {
                // Created once per line on first use and reused for every later tax calculation.
                if (_purchaseService == null)
                {
                    _purchaseService = Context.CreateService<IPurchaseEventService>(false);
                }
                return _purchaseService;
            }
        }
    }
}
