/*
 * Presents a settle-sale-return business event for UI binding and balances its credit amount, in
 * local or foreign currency, against the amounts applied to sale lines plus a finance charge.
 * Lines builds its line list lazily and caches it. For a new, non-reversal event it queries open
 * sales, and closed sales when IncludeClosedLines is set, for the linked sale's card in the
 * event's currency, and pairs each with a fresh sale event line. Otherwise it wraps the business
 * object's existing lines. The caches _lines, _openSales and _closedSales are shared by Lines,
 * IncludeClosedLines and ResetLines, and ResetLines clears them so the next read of Lines
 * rebuilds.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.EntityDescriptors;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.MasterFileEntities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public class UISettleSaleReturnEvent : UIBaseTransferEvent, IUIEntity<ISettleSaleReturnEvent>, IUIObject<ISettleSaleReturnEvent>
	{
		public UISettleSaleReturnEvent(ISettleSaleReturnEvent busObj) : base(busObj) { }

		public bool IsForeign { get { return ForeignCurrencyId.HasValue; } }
		public bool IsLocal { get { return !ForeignCurrencyId.HasValue; } }

		[DependsOn("ForeignCurrencyCode")]
		public string CreditAmountText { get { return ModelUtils.GetForeignizedLabel("Credit Amount", ForeignCurrencyCode,":"); } }

		[DependsOn("ForeignCurrencyCode")]
		public string TotalAppliedText { get { return ModelUtils.GetForeignizedLabel("Total Applied", ForeignCurrencyCode, ":"); } }

		[DependsOn("ForeignCurrencyCode")]
		public string FinanceChargeText { get { return ModelUtils.GetForeignizedLabel("Finance Charge", ForeignCurrencyCode, ":"); } }

		[DependsOn("ForeignCurrencyCode")]
		public string OutOfBalanceText { get { return ModelUtils.GetForeignizedLabel("Out of Balance", ForeignCurrencyCode, ":"); } }

		[DependsOn("ForeignCurrencyCode")]
		public string AmountForeignColumnCaption { get { return ModelUtils.GetForeignizedLabel("Amount", ForeignCurrencyCode, string.Empty); } }

		[DependsOn("ForeignCurrencyCode")]
		public string DiscountForeignColumnCaption { get { return ModelUtils.GetForeignizedLabel("Discount", ForeignCurrencyCode, string.Empty); } }

		[DependsOn("ForeignCurrencyCode")]
		public string TotalDueForeignColumnCaption { get { return ModelUtils.GetForeignizedLabel("Due", ForeignCurrencyCode, string.Empty); } }

		/// <summary>
		/// For a foreign-currency event the local due column is labelled with the company's local
		/// currency code, for example "Due (XYZ)"; a local event shows plain "Due".
		/// </summary>
		[DependsOn("ForeignCurrencyId")]
		public string TotalDueColumnCaption
		{
			get
			{
				var currencyCode = Context.CompanySettings.LocalCurrencyFormat.CurrencyCode;
				return IsForeign ? String.Format("Due ({0})", currencyCode) : "Due";
			}
		}

		[DependsOn("ForeignCurrencyCode")]
		public string AmountAppliedForeignColumnCaption { get { return ModelUtils.GetForeignizedLabel("Applied", ForeignCurrencyCode, string.Empty); } }

		public string CustomerName { get { return Customer != null ? Customer.CardName : string.Empty; } }

		private UICustomer _customer;
		public UICustomer Customer
		{
			get
			{
				// Built on first read once Card is set and then kept, so a later change of Card
				// does not refresh it.
				if (_customer == null && Card != null)
					_customer = BuildUIObject<ICustomer, UICustomer>(CardEntity.BusinessObject as ICustomer);
				return _customer;
			}
		}

		public new ISettleSaleReturnEvent BusinessObject { get { return base.BusinessObject as ISettleSaleReturnEvent; } }
		public ISaleEvent LinkedSale { get; set; }
		public ISettleSaleReturnToSaleEventLine FinanceChargeLine { get; set; }

		public int NumberOfDiscounts
		{
			// Only input lines flagged DiscountRequired are counted; a saved event always reports
			// zero.
			get { return (IsNew) ? Lines.OfType<IUISourceSaleObjectDiscountLine>().Count(x => x.DiscountRequired) : 0; }
		}
		public int NumberOfOverpayments
		{
			// A line counts as overpaid when applied exceeds due in the event's own currency; for
			// example, due 100 and applied 120 gives -20, which is counted.
			get { return (IsNew) ? Lines.Count(x => IsForeign ? x.TotalDueForeign - x.AppliedAmountForeign < 0 : x.TotalDue - x.AppliedAmount <0) : 0; }
		}

		private bool _includeClosed;
		public bool IncludeClosedLines
		{
			get { return _includeClosed; }
			set
			{
				if (_includeClosed != value)
				{
					// Only new, non-reversal events have lines built from sale queries; for
					// others, only the flag changes.
					if (IsNew && !IsReversal)
					{
						// The line list is built first, so there is a list to add to or remove from.
						var currentLines = Lines;
						if (value)
						{
							// Closed sales are fetched once and reused on later toggles. This
							// query always passes the linked sale's category, whereas Lines passes
							// it only when category tracking is on.
							if (_closedSales == null)
							{
								_closedSales =
									PresentationService.GetSaleClosedDiscount(LinkedSale.CardId.Value, LinkedSale.CategoryId)
														.Where(a => a.ForeignCurrencyId == ForeignCurrencyId)
														.OrderBy(a => a.DateOccurred).ThenBy(a => a.EventId);
							}

							// Each closed sale becomes an input line paired with a new sale event
							// line that points at that sale and posts to the trade debtors
							// account. The lines are appended to the end of the list and are not
							// re-sorted.
							foreach (var result in _closedSales)
							{
								var line = BuildUIObject<ISaleDiscountSummary, UISettleSaleReturnEventLineInput>(result);
								line.InjectParentEvent(this);
								var newSaleLine = SettleSaleReturnEventService.GetNewSaleEventLine();
								newSaleLine.SaleEventId = result.Id;
								newSaleLine.AccountId = GetTradeDebitorsAccountId();
								line.InjectNewSaleLine(newSaleLine);
								_lines.Add(line);
							}
						}
						else
						{
							// The loop runs backwards so that RemoveAt does not shift indexes that
							// have not yet been visited.
							for (var i = _lines.Count - 1; i >= 0; i--)
							{
								if (_lines[i].Status == Languages.Enum_SaleRegisterStatus_CloseInvoice)
								{
									var lineSaleId = _lines[i].SaleId;
									// The business line created for the closed sale is found by
									// SaleEventId and removed too, so the event does not keep an
									// amount applied to a line the user can no longer see.
									var lineToRemove = BusinessObject.Lines.OfType<ISettleSaleReturnToSaleEventLine>()
																		.FirstOrDefault(x => x.SaleEventId == lineSaleId);
									if (lineToRemove != null)
										BusinessObject.Lines.Remove(lineToRemove);
									_lines.RemoveAt(i);
								}
							}
						}
					}
					// The flag is stored even when no lines were touched, so a later first build
					// of Lines honours it.
					_includeClosed = value;
				}
			}
		}

		private ISaleDiscountSummary summary;

		/// <summary>
		/// The summary is cached after the first lookup that finds one; a null SaleEventId looks up
		/// id 0. Returns true only for a summary in the event's currency that is marked
		/// IsFromDiscount.
		/// </summary>
		internal bool IsCreditFromDiscount()
		{
			if (summary == null)
				summary = PresentationService.GetSaleEventDiscountById(BusinessObject.SaleEventId ?? 0);
			return summary != null && summary.ForeignCurrencyId == ForeignCurrencyId && summary.IsFromDiscount;
		}

		public decimal TotalApplied
		{
			get
			{
				// When the credit came from a discount, line discount amounts are summed instead
				// of applied amounts. Lines with SaleId 0 add nothing.
				return IsCreditFromDiscount() ? Lines.Sum(x => x.SaleId != 0 ? x.DiscountAmount : 0) : Lines.Sum(x => x.SaleId != 0 ? x.AppliedAmount : 0);
			}
		}

		public decimal TotalAppliedForeign
		{
			get
			{
				return IsCreditFromDiscount() ? Lines.Sum(x => x.SaleId != 0 ? x.DiscountAmountForeign : 0) : Lines.Sum(x => x.SaleId != 0 ? x.AppliedAmountForeign : 0);
			}
		}

		public decimal TotalAppliedProxy
		{
			get { return IsForeign ? TotalAppliedForeign : TotalApplied; }
		}

		public IUIMutableAmount FinanceChargeMutable { get { return BuildUIObject<IMutableAmount, UIMutableAmount>(FinanceChargeLine.Amount); } }
		private decimal _financeChargeAmount;
		[MultiCurrencyAmountMappingAttribute(typeof(ISettleSaleReturnToSaleEventLine), "Amount")]
		public decimal FinanceCharge
		{
			get { return _financeChargeAmount; }
			set
			{
				// The amount is written to the finance charge line. A zero amount takes the line
				// out of the business object's lines and a non-zero amount puts it back; the
				// Contains checks stop it being added twice.
				if (FinanceChargeLine != null)
				{
					FinanceChargeMutable.Value = value;
					if (value == 0) //Remove
					{
						if (BusinessObject.Lines.Contains(FinanceChargeLine))
							BusinessObject.Lines.Remove(FinanceChargeLine);
					}
					else
					{
						if (!BusinessObject.Lines.Contains(FinanceChargeLine))
							BusinessObject.Lines.Add(FinanceChargeLine);
					}
				}
				// The backing value is kept even when there is no finance charge line.
				_financeChargeAmount = value;
			}
		}

		/// <summary>
		/// Only OutOfBalanceForeign reads this value, and setting FinanceCharge does not change it.
		/// </summary>
		public decimal FinanceChargeForeign { get; set; }

		public decimal CreditAmountProxy
		{
			get { return IsForeign ? CreditAmountForeign : CreditAmount; }
			set
			{
				if (IsForeign)
					CreditAmountForeign = value;
				else
					CreditAmount = value;
			}
		}

		private decimal _creditAmount;
		public decimal CreditAmount
		{
			get { return _creditAmount; }
			set
			{
				_creditAmount = value;
				// Setting the local amount directly does not update CreditAmountForeign.
				OnPropertyChanged(ObjectDescriber.GetName(() => CreditAmount));
			}
		}

		private decimal _creditAmountForeign;
		public decimal CreditAmountForeign
		{
			get { return _creditAmountForeign; }
			set
			{
				_creditAmountForeign = value;


				OnPropertyChanged(ObjectDescriber.GetName(() => CreditAmountForeign));
				// Each foreign amount that is set also recomputes the local CreditAmount.
				CalculateCreditAmountFromForeign();
			}
		}
		
		private void CalculateCreditAmountFromForeign()
		{
			if (!IsForeign) return;

			// Divides by the exchange rate and rounds to two places away from zero; a missing rate
			// counts as 1. For example, 10.01 at a rate of 1.6 gives 6.25625, which rounds to
			// 6.26.
			CreditAmount = _creditAmountForeign == 0 ? 0 :
							decimal.Round(CreditAmountForeign / CurrencyExchangeRate.GetValueOrDefault(1), 2, MidpointRounding.AwayFromZero);
		}

		[DependsOn("ForeignCurrencyCode", "CreditAmount")]
		public string CreditAmountLocalString
		{
			get
			{
				if (Context == null)
					return string.Empty;

				// While the foreign side balances, the local figure shown is TotalApplied plus
				// FinanceCharge rather than the converted credit amount. Otherwise CreditAmount is
				// shown.
				var creditAmount = OutOfBalanceForeign == 0 ? decimal.Round(TotalApplied + FinanceCharge, 2) : decimal.Round(CreditAmount, 2);
				var currCode = Context.CompanySettings.LocalCurrencyFormat.CurrencyCode;
				return string.Format("= {0:N2} {1}", creditAmount, currCode);
			}
		}

		public decimal OutOfBalanceProxy
		{
			get { return IsForeign ? OutOfBalanceForeign : OutOfBalance; }
		}

		public decimal OutOfBalance
		{
			// For example, a credit of 500 with 450 applied and a finance charge of 20 gives 30; a
			// negative result means more has been applied than was credited.
			get { return CreditAmount - (TotalApplied + FinanceCharge); }
		}

		public decimal OutOfBalanceForeign
		{
			get { return CreditAmountForeign - (TotalAppliedForeign + FinanceChargeForeign); }
		}

		/// <summary>
		/// A new service is obtained from Context on each access.
		/// </summary>
		internal ISettleSaleReturnEventService SettleSaleReturnEventService { get { return Context.CreateService<ISettleSaleReturnEventService>(); } }

		public IList<IUISettleSaleReturnEventLine> Lines
		{
			get
			{
				// Lines are collected here first, then sorted and copied into the BindingList that
				// is cached.
				var lsuis = new List<IUISettleSaleReturnEventLine>();
				if (_lines == null)
				{
					lsuis = new List<IUISettleSaleReturnEventLine>();
					_lines = new BindingList<IUISettleSaleReturnEventLine>();

					if (IsNew && !BusinessObject.IsReversal)
					{
						// Category tracking counts as off when Context or its preferences are
						// missing, and the queries then cover every category of the card.
						var tracking = Context != null && Context.CompanyPreferences != null && Context.CompanyPreferences.TrackCategories;
						// Closed sales are loaded here only if the flag was set before this first
						// build; later toggles go through IncludeClosedLines.
						if (IncludeClosedLines)
						{
							if (tracking)
							{
								_closedSales = PresentationService.GetSaleClosedDiscount(LinkedSale.CardId.Value, LinkedSale.CategoryId)
																 .Where(a => a.ForeignCurrencyId == ForeignCurrencyId)
																 .OrderBy(a => a.DateOccurred).ThenBy(a => a.EventId);
							}
							else
							{
								_closedSales = PresentationService.GetSaleClosedDiscount(LinkedSale.CardId.Value)
																 .Where(a => a.ForeignCurrencyId == ForeignCurrencyId)
																 .OrderBy(a => a.DateOccurred).ThenBy(a => a.EventId);
							}
						}

						if (tracking)
						{
							_openSales = PresentationService.GetSaleOpenDiscount(LinkedSale.CardId.Value, LinkedSale.CategoryId)
															.Where(a => a.ForeignCurrencyId == ForeignCurrencyId);
						}
						else
						{
							_openSales = PresentationService.GetSaleOpenDiscount(LinkedSale.CardId.Value)
															.Where(a => a.ForeignCurrencyId == ForeignCurrencyId);
						}

						// Union drops items that appear in both the open and closed results,
						// comparing them by the items' default equality.
						var lines = _openSales;
						if (_closedSales != null)
							lines = lines.Union(_closedSales);

						foreach (var oli in lines)
						{
							var line = BuildUIObject<ISaleDiscountSummary, UISettleSaleReturnEventLineInput>(oli);
							line.InjectParentEvent(this);
							var newSaleLine = SettleSaleReturnEventService.GetNewSaleEventLine();
							newSaleLine.SaleEventId = oli.Id;
							newSaleLine.AccountId = GetTradeDebitorsAccountId();
							line.InjectNewSaleLine(newSaleLine);
							lsuis.Add(line);
						}
					}
					else
					{
						// A saved or reversal event shows its stored lines. Business lines of
						// neither handled type get no UI line.
						foreach (var l in BusinessObject.Lines)
						{
							if (l is ISettleSaleReturnToSaleEventLine)
								lsuis.Add(BuildUIObject<ISettleSaleReturnToSaleEventLine, UISettleSaleReturnToSaleEventLine>(l as ISettleSaleReturnToSaleEventLine));
							if (l is ISettleSaleReturnToSaleOrderLine)
								lsuis.Add(BuildUIObject<ISettleSaleReturnToSaleOrderLine, UISettleSaleReturnToSaleOrderLine>(l as ISettleSaleReturnToSaleOrderLine));
						}

						// Lines built from queries receive their parent when they are created;
						// stored lines get it here.
						foreach (var ol in lsuis.OfType<UISettleSaleReturnEventLineBase>())
						{
							ol.InjectParentEvent(this);
						}
					}
					// Sorted by status code descending, then by date, then by linked invoice
					// number.
					lsuis.OrderByDescending(a => a.StatusCode).ThenBy(a => a.Date).ThenBy(a => a.LinkedInvoiceNumber).ForEach(ol => _lines.Add(ol));
				}
				return _lines;
			}
		}

		private IPresentationSalesService PresentationService { get { return Context.CreateService<IPresentationSalesService>(); } }

		ISettleSaleReturnEvent IUIObject<ISettleSaleReturnEvent>.BusinessObject
		{
			get { return base.BusinessObject as ISettleSaleReturnEvent; }
		}
		void IUIObject<ISettleSaleReturnEvent>.InjectBusinessObject(ISettleSaleReturnEvent businessObject)
		{
			InjectBusinessObject(businessObject);
		}

		/// <summary>
		/// Once lines exist on a new, non-reversal event, each input line's discount is reset after
		/// the date changes. Before Lines has been built there is nothing to reset.
		/// </summary>
		protected override void OnAfterDateOccurred()
		{
			base.OnAfterDateOccurred();

			if (IsNew && !IsReversal && _lines != null)
			{
				foreach (var line in _lines.OfType<UISettleSaleReturnEventLineInput>())
				{
					line.ResetDiscount();
				}
			}
		}

		/// <summary>
		/// Snapshots the applied business lines, clears every cache and business line, and then
		/// rebuilds Lines from fresh queries. Amounts are copied back onto the new input lines that
		/// match by line type and sale id.
		/// </summary>
		public void ResetLines()
		{
			// ToList takes copies that survive the Clear below.
			var saleLines = BusinessObject.Lines.OfType<ISettleSaleReturnToSaleEventLine>().ToList();
			var saleOrderLines = BusinessObject.Lines.OfType<ISettleSaleReturnToSaleOrderLine>().ToList();
			_lines = null;
			_openSales = null;
			_closedSales = null;

			BusinessObject.Lines.Clear();
			// The finance charge line is kept only while its amount is non-zero, matching the rule
			// in the FinanceCharge setter.
			if (FinanceCharge != 0)
				BusinessObject.Lines.Add(FinanceChargeLine);

			foreach (var sl in saleLines)
			{
				var lineSaleEventId = sl.SaleEventId;

				// foreach we need to find the ui line that created the BO
				var inputLine = Lines.OfType<UISettleSaleReturnEventLineInput>()
								   .FirstOrDefault(x => x.LineType == SaleRegisterType.Sale && x.SaleId == lineSaleEventId);

				if (inputLine != null)
				{
					if (IsForeign)
						inputLine.AppliedAmountForeign = sl.AmountForeign.GetValueOrDefault();
					else
						inputLine.AppliedAmount = sl.Amount.Value;
				}
			}

			// Sale order lines are matched the same way, using SaleOrderId against input lines of
			// the SaleOrder type.
			foreach (var sl in saleOrderLines)
			{
				var lineSaleOrderId = sl.SaleOrderId;

				// foreach we need to find the ui line that created the BO
				var inputLine = Lines.OfType<UISettleSaleReturnEventLineInput>()
								   .FirstOrDefault(x => x.LineType == SaleRegisterType.SaleOrder && x.SaleId == lineSaleOrderId);

				if (inputLine != null)
				{
					if (IsForeign)
						inputLine.AppliedAmountForeign = sl.AmountForeign.GetValueOrDefault();
					else
						inputLine.AppliedAmount = sl.Amount.Value;
				}
			}
		}

		public bool HasClosedSales()
		{
			if (Card != null)
			{
				// This query does not filter by category, so its result is kept apart from the
				// cache that IncludeClosedLines and Lines use.
				var closedSales =
					PresentationService.GetSaleClosedDiscount(Card.Id)
									   .Where(a => a.ForeignCurrencyId == ForeignCurrencyId)
									   .OrderBy(a => a.DateOccurred).ThenBy(a => a.EventId);
				// Any only needs to find one matching sale.
				return closedSales.Any();
			}
			return false;
		}

		private IEnumerable<ISaleDiscountSummary> _openSales;
		private IEnumerable<ISaleDiscountSummary> _closedSales;
		private BindingList<IUISettleSaleReturnEventLine> _lines;
		private int? _tradeDebitorsId;

		/// <summary>
		/// The trade debtors account id is looked up once per event and then cached. First throws
		/// if Context has no default account of that setting type.
		/// </summary>
		private int GetTradeDebitorsAccountId()
		{
			if (!_tradeDebitorsId.HasValue)
			{
				var tdAccount = Context.DefaultAccounts.First(x => x.SettingType == DefaultAccountSettingType.TradeDebitors);
				_tradeDebitorsId = tdAccount.AccountId;
			}
			return _tradeDebitorsId.Value;
		}

		/// <summary>
		/// Starts from the inherited rules and adds the rules of a separately created sale event
		/// line, converted to this type with AppliedAmount passed to the conversion. Then adds a
		/// two-place decimal precision rule on CreditAmount.
		/// </summary>
		protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
		{
			var rules = new List<IUIBusinessRuleDescriptor>();
			rules.AddRange(uiRules);

			// The line instance exists only to supply its rules, so it needs this event's context
			// and validator before GetObjectRules is called.
			var satel = new UISettleSaleReturnToSaleEventLine();
			satel.SetContext(Context);
			satel.SetValidator(ValidationService);
			var satelRules = satel.GetObjectRules();
			var convertedSateSaleEventLineRules = UIRuleConversion.ConvertUIRulesToNewType(typeof(UISettleSaleReturnToSaleEventLine), GetType(), satelRules, "AppliedAmount");
			rules.AddRange(convertedSateSaleEventLineRules);

			rules.Add(new UIBusinessRuleDescriptor(GetType(), ObjectDescriber.GetName<UISettleSaleReturnEvent, decimal>(e => e.CreditAmount), "CommonBusinessRules.DecimalPrecision", "CommonBusinessRules.DecimalPrecision", new List<RuleParameter>
			{
				new RuleParameter{Name = "", Value = "2"}
			}));

			return rules;
		}
	}
}
