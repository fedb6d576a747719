/*
 * Wraps a general accounting business object for the UI. It builds the line wrappers only when
 * they are first read, and keeps each line's date, collected and tax-exclusive state in step with
 * the event. From those lines it derives debit, credit, tax and balance totals. When the event's
 * date, tax inclusivity, currency or exchange rate changes, the override hooks push the change
 * down to the lines. Sale and purchase are not stored separately; both map onto the lines'
 * IsCollected flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Currency;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.CollectionOperations;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Entities;
using System.ComponentModel;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public partial class UIGeneralAccountingEvent : UIBusinessEvent, IUIEntity<IGeneralAccountingEvent>, IUIObject<IGeneralAccountingEvent>
	{
		/// <summary>
		/// Lookup id used for the currency when ForeignCurrencyId is null.
		/// </summary>
		private const int LocalCurrencyId = 0;

		public UIGeneralAccountingEvent(IGeneralAccountingEvent  generalAccountingEvent)
			: base (generalAccountingEvent)
		{
			
		}

		/// <summary>
		/// Stays null until Lines is first read; most hooks test this field instead of Lines, so
		/// they do not force the list to be built.
		/// </summary>
		private UIGeneralAccountingEventLineList _lines;
		private UICurrencyLookup _uiCurrencyLookup;

		public override  void Cleanup()
		{
			if ( _lines != null)
			{
				_lines.Cleanup();
			}
			base.Cleanup();
		}

		private IGeneralAccountingEventTemplateService GeneralAccountingEventTemplateService
		{
			get { return Context.CreateService<IGeneralAccountingEventTemplateService>(false); }
		}

		public bool IsInEditTemplateMode { get; set; }
		public IGeneralAccountingEvent BusinessObject { get { return base.BusinessObject as IGeneralAccountingEvent; } }

		new public void InjectBusinessObject(IGeneralAccountingEvent businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}

		protected override void OnBusinessObjectChanged()
		{
			base.OnBusinessObjectChanged();
			// If the lines were never built there is nothing to refresh; the Lines getter will
			// later build them from the current BusinessObject.
			if (_lines == null) return;
			Lines.InjectBusinessObjectList(BusinessObject.Lines);
		}
		[BusinessEntityPropertyMapping("DateOccurredIs13Period")]
		public bool Is13Period
		{
			get { return BusinessObject.DateOccurredIs13Period; }
			set
			{
				if (value != BusinessObject.DateOccurredIs13Period)
				{
					BusinessObject.DateOccurredIs13Period = value;
				}
			}
		}


		public UIGeneralAccountingEventLineList Lines
		{
			get
			{
				if (_lines == null)
				{
					_lines = this.BuildUIObject<IGeneralAccountingEventLine, UIGeneralAccountingEventLineList>(BusinessObject.Lines);
					_lines.InjectParentUIEvent(this);

					// _lines is already assigned here, so reading IsCollected (which reads Lines)
					// returns this list instead of building it again.
					_lines.ForEach(a => a.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, IsCollected));

					_lines.ListChanged += _lines_ListChanged;
				}
				return _lines;
			}
		}

		void _lines_ListChanged(object sender, ListChangedEventArgs e)
		{
			// Only additions are handled: a new line gets this event as parent and inherits the
			// event's date, collected and tax-exclusive state.
			if ( e.ListChangedType == ListChangedType.ItemAdded)
			{
				var newLine = _lines[e.NewIndex];
				newLine.InjectParentUIEvent(this);

				newLine.DateOccurred = DateOccurred;
				newLine.IsCollected = IsCollected;
				newLine.IsTaxExclusive = IsTaxExclusive;
			}
		}

		public void SetDefaultAsSaleOrPurchase(UIAccount account)
		{
			if (account != null)
			{
				// The sale or purchase choice applies only when at least one line carries a tax
				// transaction: Liability, Equity, Income and OtherIncome accounts mean sale, and
				// any other type means purchase.
				if (Lines.Count(x => x.TaxTransaction != null) > 0)
				{
					switch (account.AccountType)
					{
						case AccountType.Liability: case AccountType.Equity: case AccountType.Income: case AccountType.OtherIncome:
							this.IsSale = true;
							break;
						default:
							this.IsPurchase = true;
							break;
					}
				}
				else
				{
					// With no taxed lines, the IsSale and IsPurchase getters both report false
					// anyway.
					this.IsSale = false;
					this.IsPurchase = false;
				}
			}
		}

		internal void RecalculateAllTax()
		{
			if (Lines != null)
			{
				Lines.RecalculateAllTax();
			}
		}

		[MultiCurrencyAmountMapping(typeof(UIGeneralAccountingEventLine), "Amount")]
		public decimal TotalDebit { get { return Lines.Sum(x => x.IsCredit ? decimal.Zero :  x.Debit ); } }

		[MultiCurrencyAmountMapping(typeof(UIGeneralAccountingEventLine), "Amount")]
		public decimal TotalCredit { get { return Lines.Sum(x => x.IsCredit ? x.Credit : decimal.Zero); } }

		public string TotalLocalDebit
		{
			get
			{
				if (Context == null) { return string.Empty; }

				// Tax is added to a line's amount only when the line is not tax-exclusive. The sum
				// is rounded away from zero to 2 places, so 12.345 becomes 12.35 and is shown as
				// "= 12.35 CODE".
				var breakDown = Math.Round(Lines.Sum(x => x.IsCredit ? decimal.Zero : x.AmountMutable.Value + (x.IsTaxExclusive ? decimal.Zero : x.TaxAmount)), 2, MidpointRounding.AwayFromZero);
				return String.Format("= {0:N2} {1}", breakDown, Context.CompanySettings.LocalCurrencyFormat.CurrencyCode);
			}
		}

		public string TotalLocalCredit
		{
			get
			{
				if (Context == null) { return string.Empty; } 

				var breakDown = Math.Round(Lines.Sum(x => x.IsCredit ? x.AmountMutable.Value + (x.IsTaxExclusive ? decimal.Zero : x.TaxAmount) : decimal.Zero), 2, MidpointRounding.AwayFromZero);
				return String.Format("= {0:N2} {1}", breakDown, Context.CompanySettings.LocalCurrencyFormat.CurrencyCode);
			}
		}

		[MultiCurrencyAmountMapping(typeof(UITaxTransaction), "EffectiveTaxAmount")]
		public decimal TotalTax { get { return Lines.Sum(x => x.TrueTaxAmount); } }

		///<summary>
		///Only to be used when you need to know the negative or positive balance of the ledger.  
		/// </summary>
		[MultiCurrencyAmountMapping(typeof(UIGeneralAccountingEventLine), "Amount")]
		public decimal TrueOutOfBalance
		{
			get
			{
				decimal difference;

				// For tax-inclusive events the balance is debit minus credit; otherwise it is the
				// sum of each line's taxable amount plus its true tax.
				if (IsTaxInclusive)
				{
					difference = TotalDebit - TotalCredit;
				}
				else
				{
					
					difference = Lines.Sum(a => ((IUITaxInfomationListItem)a).TaxableAmount + a.TrueTaxAmount);
				}
				return difference;
			}
		}

		[MultiCurrencyAmountMapping(typeof(UIGeneralAccountingEventLine), "Amount")]
		public decimal OutOfBalance
		{
			get
			{
				// Drops the sign; for example, a TrueOutOfBalance of -20 gives 20.
				return Math.Abs(TrueOutOfBalance);
			}
		}

		public bool IsCollected
		{
			// Reads only the first line and is false for an empty list. The setter uses _lines, so
			// it has no effect until the lines are built.
			get { return Lines?.ElementAtOrDefault(0)?.IsCollected == true; }
			set { _lines?.SetIsCollected(value); }
		}

		public bool IsSale
		{
			// True only when some line has a tax transaction and the lines are collected; setting
			// IsSale true marks them collected, and setting IsPurchase true marks them not
			// collected.
			get { return Lines.Count(x => x.TaxTransaction != null) != 0 && IsCollected; }
			set	{ IsCollected = value;}
		}
		public bool IsPurchase
		{
			get { return Lines.Count(x => x.TaxTransaction != null) != 0 && !IsCollected; }
			set	{ IsCollected = !value;}
		}

		[DependsOn("CurrencyExchangeRate", "ForeignCurrencyCode")]
		public string DisplayRateString
		{
			get { return this.GetFormatedDisplayRate(Context.CompanySettings.LocalCurrencyFormat.CurrencyCode); }
		}

		public UICurrencyLookup AssignedCurrency
		{
			get
			{
				// The cached lookup is reused while its Id matches ForeignCurrencyId; otherwise it
				// is rebuilt, so a value assigned through the setter can be replaced on the next
				// read.
				if (_uiCurrencyLookup == null || _uiCurrencyLookup.Id != ForeignCurrencyId)
					_uiCurrencyLookup = BuildLookup<UICurrencyLookup, ICurrencyLookup>(ForeignCurrencyId ?? LocalCurrencyId);
                return _uiCurrencyLookup;
			}
			set { _uiCurrencyLookup = value; }
		}

		protected override void OnAfterIsTaxInclusive()
		{
			if (_lines != null)
			{
				_lines.SetIsTaxExclusive(IsTaxExclusive);
			}
		}

		protected override void OnAfterDateOccurred()
		{
			if (_lines != null)
			{
				_lines.SetDateOccurred(DateOccurred);
			}
		}

        protected override IEnumerable<IValidationResult> OnBackgroundWorkerValidate(object entity, IEnumerable<string> propertyNames)
        {
            // Template-specific validation applies only in template edit mode and only for an
            // IGeneralAccountingEvent entity; all other cases use the base validation.
            if (IsInEditTemplateMode && entity != null && entity is IGeneralAccountingEvent)
                return GetValidationResultsOnEditTemplateMode((IGeneralAccountingEvent)entity, propertyNames);
            else
                return base.OnBackgroundWorkerValidate(entity, propertyNames);
        }

        protected override void OnAfterCurrencyCodeChanged(bool wasLocalCurrency, bool isLocalCurrency)
		{
			// Reading Lines here builds the list if it has not been built yet; the change is
			// forwarded only when there is at least one line.
			if (Lines?.Count > 0)
            {
                Lines.HandleCurrencyChange(wasLocalCurrency, isLocalCurrency);
            }
		}

		protected override void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
		{
			// With a null exchange rate, local amounts are left unchanged.
			if (Lines != null && BusinessObject.CurrencyExchangeRate.HasValue)
			{
				Lines.CalculateLocalAmountsFromForeignAmounts();
			}
		}

		private IEnumerable<IValidationResult> validateLedger(IGeneralAccountingEvent businessObject,
			IEnumerable<string> propertyNames1)
		{
		    // Delegates to base validation and always passes true as the third argument.
		    return base.GetValidationResults(businessObject, propertyNames1, true);
		}
	}
}
