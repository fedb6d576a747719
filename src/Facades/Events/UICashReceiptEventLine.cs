/*
 * A bindable cash receipt line keeps the amount the user sees apart from the untaxed amount held
 * on its business object. Unless the line is tax-exclusive, the shown amount includes tax. Changes
 * to the account, amount, tax code or tax-exclusive flag go through CalculateTaxAmount. That
 * method has the local tax service recompute tax for this line's position in the parent event's
 * lines, then injects the returned receipt back into the parent. The parent must be injected
 * through InjectParentUIEvent before any tax calculation, because CalculateTaxAmount dereferences
 * it without a null check. For foreign-currency parents, users edit AmountForeign and Amount is
 * derived from the parent's exchange rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public class UICashReceiptEventLine : UIEntity<ICashReceiptEventLineBase>, IUITaxInfomationListItem, IUIFinancialLine
	{
		#region Fields

		private UIAccount _account;
		private decimal _amount;
		private decimal _amountForeign;
		private UIJobLookup _job;
		private DateTime _dateOccurred;
		/// <summary>
		/// Cleared while IsTaxExclusive reassigns amounts, so the Amount and AmountForeign setters
		/// skip tax recalculation during the switch.
		/// </summary>
		private bool _calcTax = true;

		/// <summary>
		/// Supplies the UI tax transaction and is refreshed with the new business object's tax
		/// transaction in OnBusinessObjectChanging.
		/// </summary>
		private readonly TaxTransactionWrapper _taxTransactionWrapper = new TaxTransactionWrapper();

		private bool _isTaxExclusive;

		/// <summary>
		/// Null until InjectParentUIEvent runs; while null, IsForeign is false and
		/// CalculateTaxAmount cannot run.
		/// </summary>
		private UICashReceiptEvent _parentEvent;


		#endregion

		#region Constructors

		public UICashReceiptEventLine()
		{
		}

		public UICashReceiptEventLine(ICashReceiptEventLineBase cashReceiptEventLine)
			: base(cashReceiptEventLine)
		{
		}

		#endregion

		#region Overrides

		protected override void OnBusinessObjectChanging(ICashReceiptEventLineBase objectToInject)
		{
			base.OnBusinessObjectChanging(objectToInject);

			// Cached account and job facades are dropped only when the new business object points
			// at different ids; the getters then rebuild them lazily.
			if (_account != null && _account.Id != objectToInject.AccountId) _account = null;
			if (_job != null && _job.Id != objectToInject.JobId) _job = null;

			_taxTransactionWrapper.InjectTaxTransactionWheneverChanges(objectToInject.TaxTransaction);
		}


		#endregion

		#region Public

		/// <summary>
		/// Loads the shown amounts from a line whose amounts are untaxed; for a tax-inclusive line
		/// with tax, the effective tax is added back, so stored 100 with tax 15 shows 115.
		/// </summary>
		internal void SetupFinancialLine(DateTime dateOccurred, bool isTaxExclusive, ICashReceiptEventLineBase line, bool isForeign, decimal currencyExchangeRate)
		{
			_dateOccurred = dateOccurred;
			_isTaxExclusive = isTaxExclusive;
			_amountForeign = line.AmountForeign.GetValueOrDefault();
			_amount = line.Amount.Value;

			if (line.TaxTransaction == null || IsTaxExclusive)
			{ 
				return; 
			}

			_amountForeign += line.TaxTransaction.EffectiveTaxAmountForeign; //Amounts are sent in untaxed, but shown to the user taxed, and then sent back untaxed.
			_amount += line.TaxTransaction.EffectiveTaxAmount.Value;
		}

		#endregion

		/// <summary>
		/// True only when a parent is set and it carries a foreign currency id.
		/// </summary>
		private bool IsForeign => _parentEvent?.ForeignCurrencyId != null;

		[BusinessEntityPropertyMapping("AccountId")]
		public UIAccount Account
		{
			get
			{
				// An AccountId of 0 means no account, so the getter returns null without building
				// one.
				if (_account == null && BusinessObject.AccountId != 0) _account = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.AccountId);
				return _account;
			}
			set
			{
				if (value != null)
				{
					// When the account really changes, the tax code follows the account's linked
					// tax code, and an empty line is prefilled with the parent's out-of-balance
					// amount.
					if (BusinessObject.AccountId != value.Id)
					{
						_account = value;
						BusinessObject.AccountId = value.Id;
						TaxCode = value.LinkedTaxCode;
						if (_parentEvent != null && AmountProxy == 0)
						{
							if (IsTaxExclusive)
							{
								// The flag is cleared so the out-of-balance figure is entered as a
								// tax-inclusive amount; setting it back then makes the line show
								// BusinessObject.Amount, the untaxed part.
								IsTaxExclusive = false;
								AmountProxy = _parentEvent.OutOfBalanceProxy;
								IsTaxExclusive = true;
							}
							else
							{
								AmountProxy = _parentEvent.OutOfBalanceProxy;
							}
						}
					}
					_account = value;
				}
				else
				{
					// Clearing the account also zeroes the id and the amount and removes the tax
					// code.
					_account = null;
					if (BusinessObject.AccountId != 0) BusinessObject.AccountId = 0;
					AmountProxy = 0;
					TaxCode = null;
				}
			}
		}

		public string AccountName
		{
			get
			{
				// Reads only the cached facade, so it stays empty until the Account getter or
				// setter has filled it.
				if (_account != null) return _account.AccountName;
				return string.Empty;
			}
		}
		[BusinessEntityPropertyMapping("Amount")]
		public decimal Amount
		{
			get
			{
				return _amount;
			}
			set
			{
				// The early return compares the unrounded input, while the stored value is rounded
				// to currency.
				if (_amount == value) return;
					
				_amount = RoundingUtility.RoundCurrency(value);

				// On a tax-exclusive line the amount is the taxable base and is stored before tax
				// is calculated; on a tax-inclusive line the business amount is written here only
				// when there is no tax transaction.
				if (IsTaxExclusive) BusinessObject.Amount.Value = _amount;
				if (_calcTax) CalculateTaxAmount(TaxCode);
				if (!IsTaxExclusive && TaxTransaction == null) BusinessObject.Amount.Value = _amount;

				InvokeBindingPropertyChanged(ObjectDescriber.GetName(() => Amount));
			}
		}

		public decimal AmountForeign
		{
			get
			{
				return RoundingUtility.RoundCurrency(_amountForeign);
			}
			set
			{
				if (_amountForeign == value) return;

				_amountForeign = RoundingUtility.RoundCurrency(value);

				if (IsTaxExclusive) BusinessObject.AmountForeign = _amountForeign;
				if (_calcTax) CalculateTaxAmount();
				if (!IsTaxExclusive && TaxTransaction == null) BusinessObject.AmountForeign = _amountForeign;

				InvokeUIPropertyChanged(nameof(AmountForeign));
				// Every foreign edit also resets the local amount through the exchange rate, which
				// runs the Amount setter and its tax step too.
				CalculateLocalAmountFromForeignAmount();
			}
		}

		public void CalculateLocalAmountFromForeignAmount()
		{ 
			if (!IsForeign) return;

			// A missing rate counts as 1, so the local amount equals the foreign amount.
			var rate = _parentEvent.CurrencyExchangeRate ?? 1.0M;

			// Example: AmountForeign 100 at rate 0.8 gives Amount 125.
			Amount = RoundingUtility.RoundLocalCurrency(AmountForeign / rate);
		}

		/// <summary>
		/// The amount the user edits is foreign when the parent uses a foreign currency and local
		/// otherwise.
		/// </summary>
		public decimal AmountProxy
		{
			get
			{
				return IsForeign 
					? AmountForeign
					: Amount;
			}
			set
			{
				if (IsForeign) AmountForeign = value;
				else Amount = value;
			}
		}

		[BusinessEntityPropertyMapping("Description")]
		public string Description
		{
			get { return BusinessObject.Description; }
			set { BusinessObject.Description = value; }
		}

		[BusinessEntityPropertyMapping("JobId")]
		public UIJobLookup Job
		{
			get
			{
				// With no cached job, the lookup is built from JobId on each read, including when
				// JobId is null.
				if (_job == null) _job = BuildLookup<UIJobLookup, IJobLookup>(BusinessObject.JobId);
				return _job;
			}
			set
			{
				_job = value;

				if (value != null) BusinessObject.JobId = value.Id;
				else BusinessObject.JobId = null;
			}
		}

		[BusinessEntityPropertyMapping("TaxTransaction")]
		public UITaxTransaction TaxTransaction
		{
			get
			{
				if (BusinessObject == null) return null;
				return _taxTransactionWrapper.GetUITaxTransaction(this, BusinessObject.TaxTransaction);
			}
		}

		[BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode")]
		[BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")]
		public UITaxCode TaxCode
		{
			get
			{
				// Null whenever the business object has no tax transaction.
				if (BusinessObject.TaxTransaction == null) return null;
				return TaxTransaction.TaxCode;
			}
			set
			{
				if (value != null)
				{
					// Tax is recalculated only for a different tax code; a tax-inclusive line then
					// stores its untaxed amount, e.g. 115 shown minus 15 effective tax gives 100.
					if (BusinessObject.TaxTransaction == null || BusinessObject.TaxTransaction.TaxCodeId != value.Id)
					{
						CalculateTaxAmount(value);
						if (!IsTaxExclusive && BusinessObject.TaxTransaction != null) BusinessObject.Amount.Value = _amount - BusinessObject.TaxTransaction.EffectiveTaxAmount.Value;
					}
				}
				else
				{
					// Without a tax code, a tax-inclusive line's whole shown amount becomes its
					// untaxed amount.
					CalculateTaxAmount(null);
					if (!IsTaxExclusive) BusinessObject.Amount.Value = _amount;
				}

				// Runs on every set, even when the code is unchanged, so every line in the parent
				// is recalculated.
				if (_parentEvent != null) _parentEvent.RecalculateAllTax();
			}
		}

		public DateTime DateOccurred
		{
			get { return _dateOccurred; }
			set { _dateOccurred = value.ToKind(DateTimeKind.Unspecified); }
		}

		/// <summary>
		/// Always true for these lines.
		/// </summary>
		public bool IsCollected => true;

		public bool IsTaxExclusive
		{
			get { return _isTaxExclusive; }
			set
			{
				if (value == _isTaxExclusive) return;

				_calcTax = false;

				// Snapshots the stored untaxed amounts and tax totals before the flag changes.
				var amount = BusinessObject.Amount.Value;
				var taxAmount = TaxTransaction == null ? 0 : TaxTransaction.TotalAmount.Value;
				var amountForeign = BusinessObject.AmountForeign.GetValueOrDefault();
				var taxAmountForeign = TaxTransaction == null ? 0 : TaxTransaction.TotalAmountForeign;

				// Subclasses get the pre-switch tax total and the new flag value before the flag
				// changes.
				PreIsTaxExclusiveSet(taxAmount, value);
				_isTaxExclusive = value;

				// Switching to exclusive shows the stored untaxed amount; switching to inclusive
				// shows it plus the tax total, e.g. 100 + 15 = 115.
				if(value)
				{
					if(IsForeign) AmountForeign = amountForeign;
					else Amount = amount;
				}
				else
				{
					if (IsForeign) AmountForeign = amountForeign + taxAmountForeign;
					else Amount = amount + taxAmount;
				}

					_calcTax = true;
			}
		}

		protected virtual void PreIsTaxExclusiveSet(decimal taxAmount, bool isTaxExclusive)
		{

		}


		[MultiCurrencyAmountMapping(typeof(UITaxTransaction), "EffectiveTaxAmount")]
		public decimal TaxAmount 
		{ 
			get
			{
				// Reported as the negated tax transaction total, and 0 when there is no
				// transaction.
				if (TaxTransaction != null) 
					return -TaxTransaction.TotalAmount.Value;
				return 0;
			} 
		}

		public decimal TaxAmountForeign
		{
			get
			{
				if (TaxTransaction != null)
					return -TaxTransaction.TotalAmountForeign;
				return 0;
			}
		}

		#region Tax

		/// <summary>
		/// Finds this line's index in the parent's business lines. Tax-exclusive lines use the
		/// overload that takes no amount, so the line's stored amount is used. Tax-inclusive lines
		/// pass the shown AmountProxy. The resulting receipt replaces the parent's business object
		/// while keeping its dirty state.
		/// </summary>
		private void CalculateTaxAmount(UITaxCode taxCode)
		{
			ITaxCode taxCodeObj = null;
			if (taxCode != null) taxCodeObj = taxCode.BusinessObject;

			var taxCodes = Context.GetCachedItemMap<ITaxCode>();
			var index = _parentEvent.BusinessObject.Lines.IndexOf(BusinessObject);

			var cashReceipt = IsTaxExclusive
				? TaxService.SetTaxLocally(_parentEvent.BusinessObject, index, taxCodeObj, taxCodes)
				: TaxService.SetTaxLocally(_parentEvent.BusinessObject, index, taxCodeObj, AmountProxy, taxCodes);
			_parentEvent.InjectBusinessObjectRetainingIsDirty(cashReceipt);
		}


		/// <summary>
		/// Local to foreign copies the local amount into AmountForeign, and foreign to local moves
		/// the foreign amount into Amount and zeroes AmountForeign. Foreign to foreign re-derives
		/// the local amount, and local to local changes nothing.
		/// </summary>
		public void OnCurrencyChanged(bool wasLocalCurrency, bool isLocalCurrency)
		{
			if(wasLocalCurrency && !isLocalCurrency) AmountForeign = Amount;
			if(!wasLocalCurrency && isLocalCurrency)
			{
				// Captured before zeroing, because the zeroing overwrites the value that Amount
				// must receive.
				var amountForeign = AmountForeign;
				AmountForeign = 0;
				Amount = amountForeign;
			}
			if (!wasLocalCurrency && !isLocalCurrency)
			{
				CalculateLocalAmountFromForeignAmount();
			}
		}
		#endregion
		/// <summary>
		/// Requested from Context on every access.
		/// </summary>
		private ICashReceiptServiceLocalTax TaxService => Context.CreateService<ICashReceiptServiceLocalTax>();

		public void InjectParentUIEvent(UICashReceiptEvent eventObject)
		{
			_parentEvent = eventObject;
		}
		public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
		{
			// Mappings on UITaxTransaction resolve to this line's tax transaction rather than to
			// the line itself.
			if (mapping != null && mapping.MappedType == typeof(UITaxTransaction)) return TaxTransaction;
			return base.GetObjectByMapping(mapping);
		}

		#region UIValidation

		protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
		{
			var list = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();
			// Adds checks only when the TaxCode property is being validated.
			if (wrappedPropertyName != ObjectDescriber.GetName(() => TaxCode)) return list;

			if (IsForeign)
			{
				// On a foreign line, a tax code whose calculation method is not allowed for
				// foreign transactions raises an error.
				if(TaxCodeCalculationMethod.NotAllowedForForeignTransaction(TaxCode?.BusinessObject.CalculationMethod))
					list.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => TaxCode), Severity.Error, UIValidationCode.InvolvesEffectiveForeignTax, messageTokens : null));
			}

			return list;
		}

		#endregion

		public void CalculateTaxAmount()
		{
			CalculateTaxAmount(TaxCode);
		}

		UITaxTransactionComponentList IUITaxInfomationListItem.TaxComponents
		{
			get { return TaxTransaction == null ? null : TaxTransaction.Component; }
		}

		decimal IUITaxInfomationListItem.TaxableAmount
		{
			// The taxable amount is the stored untaxed business amount, not the shown amount.
			get { return BusinessObject.Amount.Value; }
		}

		void IUITaxInfomationListItem.CalculateTaxableAmount()
		{
			if (!IsTaxExclusive)
			{
				// A tax-inclusive line re-derives its untaxed amount as the shown amount minus
				// effective tax, or minus 0 without a tax transaction; tax-exclusive lines already
				// hold it.
				BusinessObject.Amount.Value = Amount - (BusinessObject.TaxTransaction?.EffectiveTaxAmount.Value ?? 0);
			}
		}
	}
}
