/*
 * Wraps a historical sale event line for UI editing, keeping a net amount, an optional tax
 * transaction and a job on the business object. The gross figure TotalIncludingTax drives the
 * calculation. CalculateTaxAmount asks the tax service for a transaction on that gross, dated by
 * the parent sale, then rounds each component by the type of its tax code and stores gross minus
 * effective tax as the net amount. Changing TaxCode, or changing Amount to a new value, triggers a
 * recalculation. Each recalculation clears the cached tax wrapper, which is then rebuilt lazily
 * when next read. SetupHistoricalLine seeds the date and, for untaxed lines, the amount.
 */
using System;
using System.ComponentModel;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Sales;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.Collaboration.Interfaces.EntitiesCollection;
using VALNEVIK.Huxley.API.Core.Serializer;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIHistoricalSaleLine : UISaleEventLineBase, IUIEntity<ISaleEventHistoricalLine>, IUITaxInfomationListItem
    {
    private UIJob _job;
    private UITaxTransaction _taxTransaction;

    public UIHistoricalSaleLine()
		: base()
	{
	}

    public UIHistoricalSaleLine(ISaleEventHistoricalLine saleEventLine)
		: base(saleEventLine)
	{
	}

        /// <summary>
        /// Hides the base property with an "as" cast, so it returns null when the wrapped object is
        /// not an ISaleEventHistoricalLine.
        /// </summary>
        public new ISaleEventHistoricalLine BusinessObject => base.BusinessObject as ISaleEventHistoricalLine;

        public void InjectBusinessObject(ISaleEventHistoricalLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public IUIMutableAmount AmountMutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(this.BusinessObject.Amount);
            }
        }

        /// <summary>
        /// This gross amount is the only amount input CalculateTaxAmount reads. It must be set
        /// before tax is calculated; otherwise the net and tax are worked out from 0.
        /// </summary>
        public decimal TotalIncludingTax { get; set; }

		[MultiCurrencyAmountMapping("Amount")]
		[BusinessEntityPropertyMapping("Amount")]
		public decimal Amount
		{
			get { return AmountMutable.Value; }
			set
			{
				// The current gross is rebuilt as net plus cached tax. For example, a net of 90
				// with 10 tax and an incoming value of 100 returns without doing anything.
				if (AmountMutable.Value + (TaxTransaction == null ? decimal.Zero : TaxTransaction.TotalAmount.Value) == value) return;
				// The recalculation works from TotalIncludingTax and the current tax code, not
				// from the incoming value.
				CalculateTaxAmount(TaxCode);

				// Only when no tax transaction results is the net amount taken from value
				// directly, rounded to 2 places with the default banker's rounding: 12.345 becomes
				// 12.34.
				if (IsTaxExclusive == false && TaxTransaction == null)
					AmountMutable.Value = decimal.Round(value, 2);
			}
		}
    
		[BusinessEntityPropertyMapping("JobId")]
		public UIJob Job
		{
			get
			{
                // The job is looked up by JobId on first read and cached after that.
                if (_job == null)
                {
                    _job = this.BuildUIObject<IJobService, VALNEVIK.Huxley.API.Entities.IJob, UIJob>(BusinessObject.JobId);
                }
                return _job;
			}
			set
			{
                // The cache and JobId are updated together, and a null job clears the id.
                _job = value;
				if (value != null)
					BusinessObject.JobId = value.Id;
				else
					BusinessObject.JobId = default(int?);
			}
		}


        public UITaxTransaction TaxTransaction
        {
            get
            {
                // The wrapper is rebuilt when there is none cached, or when its tax code differs
                // from the business object's transaction. Because CalculateTaxAmount clears the
                // cache, a recalculation that removed the transaction leads this getter to return
                // null.
                if (_taxTransaction == null || BusinessObject.TaxTransaction == null || _taxTransaction.BusinessObject.TaxCodeId != BusinessObject.TaxTransaction.TaxCodeId)
                {
                    if(BusinessObject.TaxTransaction != null)
                    {
                        _taxTransaction = this.BuildUIObject<ITaxTransaction, UITaxTransaction>(BusinessObject.TaxTransaction);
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
                // The check is made on the business object, so a line without a transaction has no
                // tax code even if an old wrapper is cached.
                if (BusinessObject.TaxTransaction != null)
                {
                    return TaxTransaction.TaxCode;
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    // Choosing the code already on the transaction does nothing. A different code,
                    // or null, recalculates the tax.
                    if (BusinessObject.TaxTransaction == null || BusinessObject.TaxTransaction.TaxCodeId != value.Id)
                    {
                        CalculateTaxAmount(value);
                    }
                }
                else
                {
                    CalculateTaxAmount(value);
                }
            }
        }

        [MultiCurrencyAmountMapping(typeof(UITaxTransaction), "EffectiveTaxAmount")]
        public decimal TaxAmount
        {
            get
            {
                // Returns the transaction's TotalAmount, or 0 when the line has no tax
                // transaction.
                if (TaxTransaction != null)
                    return TaxTransaction.TotalAmount.Value;
                return decimal.Zero;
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
                _dateOccurred = value.ToKind(DateTimeKind.Unspecified);
            }
        }

        // The line for the uihistoricalsale is always collected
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
                return false;
            }

        }

        protected virtual void PreIsTaxExclusiveSet(decimal taxAmount, bool ChangeIsExlusiveTo)
        {
            return;
        }

        internal DateTime _dateOccurred;

        internal void SetupHistoricalLine(DateTime dateOccurred, ISaleEventHistoricalLine line)
        {
            // Assigning the backing field directly bypasses the DateOccurred setter's kind
            // conversion.
            _dateOccurred = dateOccurred;

            // Only untaxed lines push their stored amount through the Amount setter. Lines with a
            // transaction keep their net amount exactly as stored.
            if (line.TaxTransaction == null)
            {
                Amount = line.Amount.Value;
            }
        }

        private void CalculateTaxAmount(UITaxCode taxCode)
        {
            // raiseChanged becomes false when the requested code matches the current transaction's
            // code, so recalculating with an unchanged code raises no TaxCode notification.
            bool raiseChanged = true;

            var amount = TotalIncludingTax;

            if (taxCode != null && BusinessObject != null && BusinessObject.TaxTransaction != null && BusinessObject.TaxTransaction.TaxCodeId == taxCode.Id)
            {
                raiseChanged = false;
            }

            ITaxCode originalBusinessObject = null;

            if (taxCode != null)
            {
                originalBusinessObject = taxCode.BusinessObject;
            }

            if (originalBusinessObject != null)
            {
                // Tax is computed on the gross as inclusive and collected, because both flags are
                // fixed on this class, and it is dated by the parent sale rather than by this
                // line.
                var calculatedTaxTransaction = this.TaxService.CreateTaxTransaction(originalBusinessObject, _parentSale.DateOccurred, amount, IsTaxExclusive, IsCollected);

                if (calculatedTaxTransaction != null)
                {
                    // Each component is rounded before the net is derived. PersonalConsumption is
                    // rounded to whole units, GamblingTax is truncated to whole units, and every
                    // other type is rounded to 2 places away from zero, so 1.235 becomes 1.24.
                    foreach (var taxComponent in calculatedTaxTransaction.Component)
                    {
                        ITaxCode currentTaxCode = TaxCodeService.GetItemById(taxComponent.TaxCodeId);
                        if (currentTaxCode.CodeType == TaxCodeType.PersonalConsumption)
                        {
                            taxComponent.Amount.Value = RoundingUtility.Round(taxComponent.Amount.Value, 0);
                        }
                        else if (currentTaxCode.CodeType == TaxCodeType.GamblingTax)
                        {
                            taxComponent.Amount.Value = RoundingUtility.Truncate(taxComponent.Amount.Value, 0);
                        }
                        else
                        {
                            taxComponent.Amount.Value = decimal.Round(taxComponent.Amount.Value, 2, MidpointRounding.AwayFromZero);
                        }
                    }
                    // Net equals gross minus effective tax. For example, a gross of 110 with 10 of
                    // effective tax leaves a net of 100.
                    this.BusinessObject.Amount.Value = amount - calculatedTaxTransaction.EffectiveTaxAmount.Value;

                    BusinessObject.TaxTransaction = calculatedTaxTransaction;
                }
                else
                {
                    this.BusinessObject.Amount.Value = amount;
                    this.BusinessObject.TaxTransaction = null;
                }
            }
            else
            {
                // Without a tax code the tax transaction is removed and the whole gross is left
                // as net.
                this.BusinessObject.Amount.Value = amount;
                this.BusinessObject.TaxTransaction = null;
            }
            // Clears the cached wrapper so the next TaxTransaction read rebuilds it from the new
            // business transaction.
            _taxTransaction = null;
            if (raiseChanged)
                InvokeUIPropertyChanged("TaxCode");

        }

        private ITaxServiceLocal TaxService
        {
            // A fresh service is requested from the context on every access.
            get { return Context.CreateService<ITaxServiceLocal>(); }
        }

        private ITaxCodeService TaxCodeService
        {
            get { return Context.CreateService<ITaxCodeService>(); }
        }

        public void CalculateTaxAmount()
        {
            // Recalculates with the current code, for example after TotalIncludingTax has changed.
            CalculateTaxAmount(TaxCode);
        }

        UITaxTransactionComponentList IUITaxInfomationListItem.TaxComponents
        {
            get
            {
                if (TaxTransaction != null)
                {
                    return TaxTransaction.Component;
                }
                return null;
            }
        }

        [MultiCurrencyAmountMapping("AmountMutable")]
        decimal IUITaxInfomationListItem.TaxableAmount
        {
            get
            {
                return AmountMutable.Value;
            }
        }

        void IUITaxInfomationListItem.CalculateTaxableAmount()
        {
            if (IsTaxExclusive == false)
            {   // Inclusive Tax, need to re-calculate taxable amount
                // Recomputes the net from the existing transaction without asking the tax service
                // again. Because IsTaxExclusive is always false here, this branch always runs.
                this.BusinessObject.Amount.Value = TotalIncludingTax - (this.BusinessObject.TaxTransaction == null ? decimal.Zero : this.BusinessObject.TaxTransaction.EffectiveTaxAmount.Value);
            }
        }

        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            // Mappings that target UITaxTransaction resolve to the tax wrapper, so bindings on its
            // TaxCode, Component and EffectiveTaxAmount read from it.
            if (mapping != null && mapping.MappedType == typeof (UITaxTransaction))
            {
                return TaxTransaction;
            }

            return base.GetObjectByMapping(mapping);
        }
    }
}
