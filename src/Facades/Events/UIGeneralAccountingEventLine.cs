using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Services;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.Utilities;
using static VALNEVIK.Huxley.Utilities.RoundingUtility;
using VALNEVIK.Huxley.Utilities.Extensions;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	/// <summary>
	/// Line of a general accounting event.
	/// </summary>
	public class UIGeneralAccountingEventLine : UIEntity<IGeneralAccountingEventLine>, IUITaxInfomationListItem, IUIFinancialLine
	{
		#region Private fields
		
		private decimal _amount;					// Field to hold the actual amount value
		private UIAccount _account;					// Field to hold the account
		private UIJobLookup _job;					// Field to hold the job marker
		private UIJobLookup _jobLookup;				// Field to hold the job marker
		private DateTime _dateOccurred;				// Field to hold the occurance of the line
		private bool _isCollected;					// Field to hold the collected/paid flag
		internal bool _isTaxExclusive;				// Field to hold the mode of the tax, inclusive or exclusive
		private decimal _amountForeign;
		private UIGeneralAccountingEvent _parentEvent;
		private readonly TaxTransactionWrapper _taxTransactionWrapper = new TaxTransactionWrapper();
		private bool _calcTax = true;
		
		#endregion

		#region Construction (incl Injection)
		
		/// <summary>
		/// Creates a new instance of this <see cref="UIGeneralAccountingEventLine" />.
		/// </summary>
		/// <remarks>
		/// Only used in LLBLGen DataBinding.
		/// </remarks>
		[ExcludeFromCodeCoverage]
		public UIGeneralAccountingEventLine()
		{
		}
		
		/// <summary>
		/// Creates a new instance of this <see cref="UIGeneralAccountingEventLine" />.
		/// </summary>
		/// <param name="generalAccountingEventLine">Business entity to be wrapped.</param>
		public UIGeneralAccountingEventLine(IGeneralAccountingEventLine generalAccountingEventLine) 
			: base(generalAccountingEventLine)
		{
		}
		
		/// <summary>
		/// Handles reset of UI View Model variables that may no longer be relevant after setting a new business object.
		/// </summary>
		/// <param name="objectToInject">Object that will be injected.</param>
		protected override void OnBusinessObjectChanging(IGeneralAccountingEventLine objectToInject)
		{
			base.OnBusinessObjectChanging(objectToInject);
		    // A different account or job on the injected entity makes the cached wrapper stale, so
		    // it is dropped and rebuilt lazily on next read; a matching id keeps the cached
		    // instance.
		    if (_account != null && _account.Id != objectToInject.AccountId)
		    {
		        _account = null;
		    }
		    if (_job != null && _job.Id != objectToInject.JobId)
		    {
		        _job = null;
		    }
		    if (_jobLookup != null && _jobLookup.Id != objectToInject.JobId)
		    {
		        _jobLookup = null;
		    }

            // The wrapper must see the new entity's tax transaction here, or TaxTransaction would
            // keep returning the wrapper built for the old entity.
            _taxTransactionWrapper.InjectTaxTransactionWheneverChanges(objectToInject.TaxTransaction);
        }
		#endregion

		#region Member Properties

		#region Account
		
		/// <summary>
		/// The Account UIEntity this line references.
		/// </summary>
		[BusinessEntityPropertyMapping("AccountId")]
		public UIAccount Account
		{
			get
			{
				return _account ??
				       (_account = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.AccountId));
			}
			set
			{
				if (value != null)
				{
				    if (BusinessObject.AccountId != value.Id)
				    {
				        _account = value;
				        var cachedAccountId = BusinessObject.AccountId;
				        // A line with no account yet counts as new; only then is the line
				        // prefilled with the event's out-of-balance amount.
				        var isNew = !cachedAccountId.HasValue;
				        BusinessObject.AccountId = value.Id;
				        // Assigning the linked tax code recalculates tax before any balancing
				        // amount is set below.
				        TaxCode = value.LinkedTaxCode;
				        if (isNew)
				        {
				            if (_parentEvent.OutOfBalance != 0)
				            {
				                // The balancing amount is entered as tax inclusive: the line is
				                // switched to inclusive, filled, then switched back so the tax is
				                // split out of the balancing figure.
				                if (IsTaxExclusive)
				                {
				                    IsTaxExclusive = false;
				                    // Which side receives the balance depends on the sign of
				                    // TrueOutOfBalance and, while exclusive, on whether tax is
				                    // collected or paid.
				                    if (_parentEvent.TrueOutOfBalance > 0)
				                    {
				                        if (IsCollected)
				                        {
				                            Debit = _parentEvent.OutOfBalance;
				                        }
				                        else
				                        {
				                            Credit = _parentEvent.OutOfBalance;
				                        }
				                    }
				                    else
				                    {
				                        if (IsCollected)
				                        {
				                            Credit = _parentEvent.OutOfBalance;
				                        }
				                        else
				                        {
				                            Debit = _parentEvent.OutOfBalance;
				                        }
				                    }
				                    IsTaxExclusive = true;
				                }
				                else
				                {
				                    if (_parentEvent.TrueOutOfBalance > 0)
				                    {
				                        Credit = _parentEvent.OutOfBalance;
				                    }
				                    else
				                    {
				                        Debit = _parentEvent.OutOfBalance;
				                    }
				                }
				            }
				        }
				    }
				    _account = value;
				}
				else
				{
					// Clearing the account also zeroes both amounts and removes the tax code, so a
					// line without an account carries no value.
					_account = null;
					if (BusinessObject.AccountId != 0)
					{
						// only set it if it was different
						BusinessObject.AccountId = 0;
					}
					AmountForeign = 0;
					Amount = 0;
					TaxCode = null;
				}
			}
		}

		#endregion

		#region AccountName
		/// <summary>
		/// The name of the Account UIEntity this line references.
		/// </summary>
		public string AccountName
		{
			get { return _account == null ? String.Empty : _account.AccountName; }
		}
		#endregion

		#region Amount
		
		/// <summary>
		/// The tax exclusive amount of the Account.
		/// </summary>
		[BusinessEntityPropertyMapping("Amount")]
		public IUIMutableAmount AmountMutable
		{
			get { return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount); }
		}

		/// <summary>
		/// The tax exclusive amount of the Account.
		/// </summary>
		[MultiCurrencyAmountMapping("AmountMutable")]
		[BusinessEntityPropertyMapping("Amount")]
		public decimal Amount
		{
			[DebuggerStepThrough]get { return _amount; }
			set
			{
				// Either the business amount or the cached amount differing triggers an update, so
				// the cache and the entity are resynchronised even when one already matches.
				if (this.AmountMutable.Value != value || _amount != value)
				{
					_amount = Decimal.Round(value, 2);
					// For foreign lines the local entity amount is the tax-exclusive value;
					// inclusive input has the current tax subtracted, e.g. 110.00 with tax 10.00
					// stores 100.00.
					if (IsForeign)
					{
						AmountMutable.Value = Decimal.Round(IsTaxExclusive ? value : value - TaxAmount, 2, MidpointRounding.AwayFromZero);
						return;
					}
					if (this.IsTaxExclusive)
					{
						// invoke because when tax exclusive we don't use the TaxAmount property
						this.AmountMutable.Value = Decimal.Round(value, 2);
					}

					// Bug in the old VB UI - It will not recalculate tax if you enter the same amount.
					if (_calcTax) this.CalculateTaxAmount(TaxCode);

					// After tax is calculated, an inclusive line with no tax transaction has no
					// tax to split, so the entered amount is written straight to the entity.
					if (!this.IsTaxExclusive && TaxTransaction == null)
					{
						// the tax was entered as tax inclusive and no tax was applied so set the amount as
						// almost nothing in the UI is supposed to talk directly to the BusinessObject - it should
						// always work with the view model wrapper, which is why we are invoking the mutable
						// value here
						this.AmountMutable.Value = value;
						if (this.IsTaxExclusive)
						{
							// invoke because when tax exclusive we don't use the TaxAmount property
							this.AmountMutable.Value = Decimal.Round(value, 2);
						}

						// Bug in the old VB UI - It will not recalculate tax if you enter the same amount.
						if (_calcTax) this.CalculateTaxAmount();

						if (!this.IsTaxExclusive && this.BusinessObject.TaxTransaction == null)
						{
							// the tax was entered as tax inclusive and no tax was applied so set the amount as
							// almost nothing in the UI is supposed to talk directly to the BusinessObject - it should
							// always work with the view model wrapper, which is why we are invoking the mutable
							// value here
							this.AmountMutable.Value = Decimal.Round(value, 2);
						}
					}
				}
			}
		}
		
		#endregion

		#region Description
		
		/// <summary>
		/// The description for this Event Line.
		/// </summary>
		[BusinessEntityPropertyMapping("Description")]
		public string Description
		{
			[DebuggerStepThrough]get { return BusinessObject.Description; }
			[DebuggerStepThrough]set { BusinessObject.Description = value; }
		}
		
		#endregion

		#region Job
		
		/// <summary>
		/// The job associated to this Event Line.
		/// </summary>
		[BusinessEntityPropertyMapping("JobId")]
		public UIJobLookup Job
		{
			get
			{
				return _job ?? 
					   (_job = BuildLookup<UIJobLookup, IJobLookup>(BusinessObject.JobId));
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

		#endregion

		#region JobLookup

		/// <summary>
		/// The job associated to this Event Line.
		/// </summary>
		[BusinessEntityPropertyMapping("JobId")]
		public UIJobLookup JobLookup
		{
			get
			{
				return _jobLookup ?? 
					   (_jobLookup = BuildLookup<UIJobLookup, IJobLookup>(BusinessObject.JobId));
			}
			set
			{
				_jobLookup = value;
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
		#endregion

		#region IsCredit

		/// <summary>
		/// Determines whether the line represents a credit or a debit.
		/// </summary>
		[BusinessEntityPropertyMapping("IsCredit")]
		public bool IsCredit
		{
			get { return BusinessObject.IsCredit; }
			set { BusinessObject.IsCredit = value; }
		}
		#endregion

		/// <summary>
		/// Foreign means the parent has a positive currency id; with no parent the line is always
		/// local.
		/// </summary>
		public bool IsForeign => (_parentEvent?.ForeignCurrencyId).GetValueOrDefault() > 0; 

		#region Debit
		/// <summary>
		/// If debit uses the amount, else uses 0.
		/// </summary>		
		[MultiCurrencyAmountMapping("AmountMutable")]
		public decimal Debit
		{
			[DebuggerStepThrough]
			get { return GetLocalOrForeignAmount(!IsCredit); }
			[DebuggerStepThrough]
			set { SetLocalOrForeignAmount(value, false); }
		}
		#endregion

		#region Credit
		/// <summary>
		/// If credit uses the amount, else uses 0.
		/// </summary>
		[MultiCurrencyAmountMapping("AmountMutable")]
		public decimal Credit
		{
			[DebuggerStepThrough]
			get { return GetLocalOrForeignAmount(IsCredit); }
			[DebuggerStepThrough]
			set { SetLocalOrForeignAmount(value, true); }
		}
		
		// Handles setting the amount as per the credit or debit.
		private void SetLocalOrForeignAmount(decimal value, bool isCredit)
		{
			// IsCredit is set before the amount so that the tax calculation triggered by the
			// amount sees the right side.
			IsCredit = isCredit;
		    if (IsForeign)
		        AmountForeign = value;
		    else
			    Amount = value;
		}

		// Handles getting the amount as per the credit or debit.
		private decimal GetLocalOrForeignAmount(bool useAmountValue)
		{
			if (!useAmountValue)
				return 0;
				
			return !IsForeign ? Amount : AmountForeign;
		}

		#endregion Debit and Credit

        #region TaxTransaction

        /// <summary>
        /// Tax transaction for this line.
        /// </summary>
        [BusinessEntityPropertyMapping("TaxTransaction")]
        public UITaxTransaction TaxTransaction
        {
            get
            {
                return BusinessObject != null ? _taxTransactionWrapper.GetUITaxTransaction(this, BusinessObject.TaxTransaction) : null;
            }
        }

        #endregion TaxTransaction

        #region TaxCode
		/// <summary>
		/// Delegates to the <see cref="UITaxTransaction.TaxCode" />.
		/// </summary>
		/// <remarks>Needed to support the designer.</remarks>
		[BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode")]
		[BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")]
		public UITaxCode TaxCode
		{
			get
			{
				// Checks the raw entity rather than the wrapper so a line without a tax
				// transaction returns null without building a wrapper.
				return BusinessObject.TaxTransaction != null ? this.TaxTransaction.TaxCode : null;
			}
			set
			{
				// We need to recalculate tax amounts if we are trying to
				// set a different tax code.
				if (value != null)
				{
					// An unchanged tax code id skips recalculation; null always recalculates,
					// removing the tax.
					if (BusinessObject.TaxTransaction == null ||
						BusinessObject.TaxTransaction.TaxCodeId != value.Id)
					{
						this.CalculateTaxAmount(value);
					}
				}
				else
				{
					this.CalculateTaxAmount(value);
				}

				// Recalculate the tax of all lines after setting the tax code
				if (this._parentEvent != null)
				{
					// Every line is recalculated after one code changes, not just this line.
					this._parentEvent.RecalculateAllTax();
				}
			}
		}
		#endregion

		#region TaxAmount
		/// <summary>
		/// Delegates to the <see cref="UITaxTransaction.TaxAmount" />.
		/// </summary>
		/// <remarks>Needed to support the designer.</remarks>
		[MultiCurrencyAmountMapping(typeof(UITaxTransaction), "EffectiveTaxAmount")]
		public decimal TaxAmount
		{
			[DebuggerStepThrough]
			get
			{
				return TaxTransaction != null ? TaxTransaction.TotalAmount.Value : 0;
			}
		}
		
		public decimal TaxAmountForeign
		{
			[DebuggerStepThrough]
			get
			{
				return TaxTransaction != null ? TaxTransaction.TotalAmountForeign : 0;
			}
		}

		#endregion
		
		#region TrueTaxAmount
		
		/// <summary>
		/// Tax amount as either positive or negative, depending on the debit or credit.
		/// </summary>
		[MultiCurrencyAmountMapping(typeof(UITaxTransaction), "EffectiveTaxAmount")]
		public decimal TrueTaxAmount
		{

			[DebuggerStepThrough]
			get
			{
				var amount = IsForeign ? TaxAmountForeign : TaxAmount;
				if (BusinessObject.IsCredit)
				{
					// Sign rule: collected credits and paid debits are positive, the other two
					// combinations negative.
					return IsCollected ? amount : amount * -1;
				}
				else
				{
					return IsCollected ? amount * -1 : amount;
				}
			}
		}

		#endregion

		#region DateOccurred

		/// <summary>
		/// The date this uiLine occured.
		/// </summary>
		public DateTime DateOccurred
		{
			[DebuggerStepThrough]get { return _dateOccurred; }
			[DebuggerStepThrough]set
			{
				_dateOccurred = value.ToKind(DateTimeKind.Unspecified);
			}
		}
		#endregion DateOccurred

		#region IsCollected

		/// <summary>
		/// If this Event Line is collected or paid.
		/// </summary>
		public bool IsCollected
		{
			[DebuggerStepThrough]get
			{
				return this.TaxTransaction != null ? this.TaxTransaction.IsCollected : _isCollected;
			}
			[DebuggerStepThrough]set
			{
				if (_isCollected != value)
				{
					_isCollected = value;

					// if there is tax, recalculate the tax with the new IsCollected value
                    if (TaxTransaction != null && BusinessObject.TaxTransaction.IsCollected != _isCollected)
                    {
                        CalculateTaxAmount(TaxCode, _isCollected);                            
                    }
				}
			}
		}
		#endregion IsCollected

		#region IsTaxExclusive

		/// <summary>
		/// If this tax is exclusive of the defined Tax Code or not.
		/// </summary>
		public bool IsTaxExclusive
		{
			get { return _isTaxExclusive; }
			set
			{
				if (value != _isTaxExclusive)
				{
					// Tax recalculation is suppressed while amounts are rewritten, and the
					// original amount and tax are captured first because the rewrite alters them.
					_calcTax = false;
					var originalAmount = this.BusinessObject.Amount.Value;
					var originalTax = TaxTransaction?.TotalAmount.Value ?? 0;
					var originalAmountForeign = BusinessObject.AmountForeign.GetValueOrDefault();
					var originalTaxForeign = TaxTransaction != null ? TaxAmountForeign : 0;
					PreIsTaxExclusiveSet(originalTax, value);

					_isTaxExclusive = value;

					// Switching to inclusive folds the tax into the entered amount, e.g. 100.00
					// plus 10.00 tax becomes 110.00; switching to exclusive keeps just the net
					// amount.
					if (value == false)
					{

						// apply tax
						var amount = (IsForeign ? originalAmountForeign + originalTaxForeign : originalAmount + originalTax);
						SetLocalOrForeignAmount(amount, IsCredit);
					}
					else
					{
						// remove tax
						var amount = IsForeign ? originalAmountForeign : originalAmount;
						SetLocalOrForeignAmount(amount, IsCredit);
					}
					_calcTax = true;

				}
			}
		}

		/// <summary>
		/// Hook for subclasses, called with the tax from before the switch and before the flag
		/// changes.
		/// </summary>
		protected virtual void PreIsTaxExclusiveSet(decimal taxAmount, bool isTaxExclusive)
		{
		}
		#endregion IsTaxExclusive

		#endregion Member Properties

		#region Member Methods
		/// <summary>
		/// Uses the passed in <see cref="UITaxCode" /> to calculate the tax amount of the
		/// Event Line.
		/// </summary>
		/// <param name="taxCode">The <see cref="UITaxCode" /> that needs to be used to 
		/// calculate the tax.</param>
		private void CalculateTaxAmount(UITaxCode taxCode)
		{
			CalculateTaxAmount(taxCode,IsCollected);
		}

		private void CalculateTaxAmount(UITaxCode taxCode, bool isCollected)
		{
			// No-ops without a context, when the parent disallows setting tax, or when the tax
			// service cannot be created; the amounts then stay unchanged.
			if (Context == null)
			{
				return;
			}

			if (!_parentEvent.IsSetTaxAllowed)
			{
				return;
			}

            ITaxCode taxCodeEntity = null;
		    if (taxCode != null)
		    {
				taxCodeEntity = taxCode.BusinessObject;
			}

			// Credit and Debit return 0 for the side not in use, so the amount is read from the
			// side IsCredit selects.
			decimal amount = Debit;
			if (BusinessObject.IsCredit)
			{
				amount = Credit;
			}

			var setTaxService = Context.CreateService<IGeneralAccountingServiceLocalTax>(false);
			if (setTaxService == null)
			{
				return;
			}

			var taxCodes = Context.GetCachedItemMap<ITaxCode>();
			// The service works on the whole parent event, so the line is located by its position
			// in the parent's lines.
			int index = _parentEvent.BusinessObject.Lines.IndexOf(this.BusinessObject);
			// Exclusive lines let the service use the stored net amount; inclusive lines pass the
			// gross amount for tax to be taken out of it.
			var businessObject = IsTaxExclusive
				? setTaxService.SetTaxLocally(_parentEvent.BusinessObject, index, taxCodeEntity, isCollected, taxCodes)
				: setTaxService.SetTaxLocally(_parentEvent.BusinessObject, index, taxCodeEntity, isCollected, amount, taxCodes);
			// The service returns a new event entity, injected so the dirty state is kept.
			_parentEvent.InjectBusinessObjectRetainingIsDirty(businessObject);
		    CalculateLocalAmountFromForeignAmount();
		}

		internal void SetupFinancialLine(DateTime dateOccurred, bool isTaxExclusive, bool isCollected)
		{
			_dateOccurred = dateOccurred;
			_isTaxExclusive = isTaxExclusive;
			_isCollected = isCollected;

			ResetAmount();
		}

		/// <summary>
		/// Inclusive lines with tax show net plus tax, e.g. net 100.00 and tax 10.00 display as
		/// 110.00; exclusive lines show the net figure.
		/// </summary>
		private void ResetAmount()
		{
			_amountForeign = this.BusinessObject.AmountForeign.GetValueOrDefault();
			_amount = this.BusinessObject.Amount.Value;

			if (this.BusinessObject.TaxTransaction != null && this.IsTaxExclusive == false)
			{
				_amountForeign = BusinessObject.AmountForeign.GetValueOrDefault() + BusinessObject.TaxTransaction.EffectiveTaxAmountForeign;
				_amount = BusinessObject.Amount.Value + BusinessObject.TaxTransaction.EffectiveTaxAmount.Value;
			}
		}

		/// <summary>
		/// Injects a new Event UI Object into this line.
		/// </summary>
		/// <param name="eventObject"><see cref="UIGeneralAccountingEvent" /> to be injected.</param>
		public void InjectParentUIEvent(UIGeneralAccountingEvent eventObject)
		{
			_parentEvent = eventObject;
		}

		/// <summary>
		/// Uses the line's TaxCode to calculate the tax amount.
		/// </summary>
		public void CalculateTaxAmount()
		{
			this.CalculateTaxAmount(this.TaxCode);
		}
		#endregion

		#region Interface Implementations

		#region IUITaxInfomation Implementation

		UITaxTransactionComponentList IUITaxInfomationListItem.TaxComponents
		{
			get
			{
				return TaxTransaction != null ? TaxTransaction.Component : null;
			}
		}

		#region TaxableAmount

		/// <summary>
		/// Amount as either positive or negative, depending on the credit/debit.
		/// </summary>
		[MultiCurrencyAmountMapping("AmountMutable")]
		decimal IUITaxInfomationListItem.TaxableAmount
		{
			[DebuggerStepThrough]
			get
			{
				var amount = IsForeign ? _amountForeign : _amount;
				if (BusinessObject.IsCredit)
				{
					return IsCollected ? amount : amount * -1;
				}
				else
				{
					return IsCollected ? amount * -1 : amount;
				}
			}
		}

		void IUITaxInfomationListItem.CalculateTaxableAmount()
		{
			if (!IsTaxExclusive)
			{
				var taxAmount = this.BusinessObject.TaxTransaction != null
								? this.BusinessObject.TaxTransaction.EffectiveTaxAmount.Value
								: 0;
				// Inclusive lines store the net amount in the entity: the displayed gross less the
				// effective tax.
				BusinessObject.Amount.Value = Amount - taxAmount;
			}
		}

		#endregion
		#endregion IUITaxInfomation Implementation

		public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
		{
			if (mapping != null && mapping.MappedType == typeof(UITaxTransaction))
			{
				return TaxTransaction; // UITaxTransaction can be null
			}

			return base.GetObjectByMapping(mapping);
		}

		#region Foreign Currency
		[BusinessEntityPropertyMapping("AmountForeign")]
		public decimal AmountForeign
		{
			get
			{
				return Decimal.Round(_amountForeign, 2, MidpointRounding.AwayFromZero);
			}
			set
			{
				_amountForeign = Decimal.Round(value, 2, MidpointRounding.AwayFromZero);

				// The foreign entity amount is written directly only when no tax split applies;
				// otherwise the tax calculation sets it.
				if (IsTaxExclusive || (!IsTaxExclusive && BusinessObject.TaxTransaction == null))
				{
					BusinessObject.AmountForeign = _amountForeign;
				}
				if (_calcTax)
					CalculateTaxAmount();

				// Local lines keep no foreign amount on the entity.
				if(!IsForeign) 
				{
					BusinessObject.AmountForeign = null;
				}

				CalculateLocalAmountFromForeignAmount();
			}
		}

		public void CalculateLocalAmountFromForeignAmount()
		{
			if (!IsForeign)
				return;

			// The rate defaults to 1 when the event has none. Foreign net plus tax is converted as
			// one total before tax is removed, e.g. (200.00 + 20.00) / 2 = 110.00 minus local tax
			// 10.00 gives 100.00.
			var totalExchangeRate = _parentEvent.CurrencyExchangeRate.GetValueOrDefault(1);
			var newLocalAmountTotal = RoundLocalCurrency((BusinessObject.AmountForeign.GetValueOrDefault(0) + TaxAmountForeign) / totalExchangeRate);
			var tax = TaxAmount;
			var newLocalAmount = newLocalAmountTotal - tax;
			if(IsTaxExclusive)
				_amount = newLocalAmount;
			else
				_amount = RoundLocalCurrency(_amountForeign / totalExchangeRate);
			AmountMutable.Value = newLocalAmount;
			RecalculateLineAmountFromAmountForeign();
		}

		private void RecalculateLineAmountFromAmountForeign()
		{
			var distributeRemaindersService = Context?.CreateService<IGeneralAccountingServiceDistributeRemainder>(false);
			if (distributeRemaindersService == null)
			{
			    return;
			}

			// Remainders are distributed across the whole event after each conversion, so rounding
			// differences between lines are absorbed there.
			distributeRemaindersService.DistributeRemainders(_parentEvent.BusinessObject);
		}

		protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
		{
			var newResults = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();
			if (wrappedPropertyName == "TaxCode" && IsForeign)
			{
				// Tax codes on foreign lines are validated here and reported as ERR_301.
				if (TaxCode != null && (TaxCodeCalculationMethod.NotAllowedForForeignTransaction(TaxCode?.BusinessObject?.CalculationMethod)) && TaxCode.CodeType != TaxCodeType.InputReverseCharge)
				{
					newResults.Add(new UIValidationResult(this, "TaxCode", Severity.Error, UIValidationCode.ERR_301));
				}
			}
			return newResults;
		}
		#endregion
		#endregion Interface Implementations
	}
}
