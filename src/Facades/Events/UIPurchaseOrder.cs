/*
 * Wraps a purchase order business object for the UI layer: simple properties pass through to it,
 * while lines, the freight line, card, category, shipping method and credit terms are built lazily
 * as UI wrappers and cached in fields. Totals, tax and balances are derived from the line wrappers
 * in local or foreign currency, where local equals foreign divided by the exchange rate. Changes
 * to the header's date, tax mode, currency or rate are pushed into whichever line wrappers already
 * exist. Lines not yet built receive the same values through SetupFinancialLine when their getter
 * first runs. OnBusinessObjectChanged rebinds the cached wrappers to a new business object, and
 * Cleanup releases them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.OrderQuote;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.CreditTerms;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	/// <summary>
	/// The freight line is kept apart from the other lines. It is reached through FreightLine,
	/// MakeFreightLine and RemoveFreightLine, and GetObjectByMapping routes mappings declared
	/// against the freight line type to it.
	/// </summary>
	public class UIPurchaseOrder : UIEntity<IPurchaseOrder>, IUIPurchaseRegister, IUICardAdressHelper, IUIBaseGetFinancialLines, IUIPurchaseTerms, IUICreditTerms, IUIEnterPurchases, IUIForeignCurrencyTransaction
	{
		#region Fields
		private UITerm _creditTerm;
		private UICategoryLookup _category;
		private string _defaultMemo;
		private UICardLookup _card;
		private UICard _cardEntity;
		private ISupplierBuyingDetailsLookup _supplierBuyingDetails;
		/// <summary>
		/// Set by the Lines getter when a receive-item event supplies received lines. It is never
		/// reset afterwards.
		/// </summary>
		protected bool _hasReceivedSomeItem;
		protected UIPurchaseOrderLineList _lines;
		private UITaxCode _freightTaxCode;
		/// <summary>
		/// Created lazily by FreightLine or MakeFreightLine. Null means there is no freight line
		/// wrapper yet.
		/// </summary>
		private UIPurchaseOrderFreightLine _freightLine;
		private bool _isConverted;
		private UIShippingMethodLookup _shippingMethod;
		/// <summary>
		/// True once an address card other than the order's card has been chosen. While it is true,
		/// the two-argument SetCardForAddress keeps the chosen card unless told the card changed.
		/// </summary>
		private bool _isCardForAddressSet;
		private UICardLookup _cardForAddress;
		#endregion
		#region Constructors


		public UIPurchaseOrder(IPurchaseOrder purchaseOrder)
			: base(purchaseOrder)
		{
		}
		#endregion
		#region Methods

		/// <summary>
		/// Releases the line list and the credit-term wrapper before the base cleanup. The other
		/// cached lookups are left as they are.
		/// </summary>
		public override void Cleanup()
		{
			_lines?.Cleanup();
			if (_creditTerm != null)
			{
				_creditTerm.Cleanup();
			}
			base.Cleanup();
		}

		protected override void OnBusinessObjectChanged()
		{
			base.OnBusinessObjectChanged();
			// Wrappers that were never built need no rebinding, because their lazy getters will
			// read the new object. Returning early also leaves IsDirty unchanged.
			if (_lines == null && _freightLine == null)
			{
				return;
			}
			if (_lines != null)
			{
				Lines.InjectBusinessObjectList(BusinessObject.Lines);
			}
			if (_freightLine != null)
			{
				// SingleOrDefault requires at most one freight line in the new object's lines;
				// with more than one it throws.
				_freightLine.InjectBusinessObject(BusinessObject.Lines.SingleOrDefault((IPurchaseOrderLineBase x) => x is IPurchaseOrderFreightLine));
			}
			IsDirty = true;
		}
		#endregion
		#region Properties


		[EnterPurchasesCloneTag(CloneTypes.All)]
		[BusinessEntityPropertyMapping("EventId")]
		public string EventId
		{
			get
			{
				// An unsaved order with no id shows the auto-increment text in place of an empty
				// id.
				if (string.IsNullOrEmpty(BusinessObject.EventId))
				{
					return Languages.Enum_Transactions_AutoIncrement;
				}
				return BusinessObject.EventId;
			}
			set
			{
				// Clearing the id or typing the auto-increment text stores null, so the id is left
				// to be assigned.
				if (string.IsNullOrEmpty(value) || string.Equals(Languages.Enum_Transactions_AutoIncrement, value, StringComparison.CurrentCultureIgnoreCase))
				{
					BusinessObject.EventId = null;
					return;
				}
				// A positive whole number is zero-padded to eight digits: "42" becomes "00000042".
				// Zero, negative numbers and any other text are stored exactly as typed.
				if (int.TryParse(value, out int idEntryManual) && idEntryManual > 0)
				{
					BusinessObject.EventId = idEntryManual.ToString("d8");
					return;
				}
				BusinessObject.EventId = value;
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All)]
		public UITerm CreditTerms
		{
			get
			{
				// With no card there are no terms to show, so the wrapper is not built.
				if (Card == null)
				{
					return null;
				}
				if (_creditTerm == null)
				{
					_creditTerm = this.BuildUIObject<ITerm, UITerm>(BusinessObject.CreditTerms);
				}
				return _creditTerm;
			}
			set
			{
				// Only the five term fields are copied into the existing business terms; the
				// cached wrapper is kept. A null value is ignored.
				if (value != null)
				{
					BusinessObject.CreditTerms.PaymentType = value.BusinessObject.PaymentType;
					BusinessObject.CreditTerms.ChargeForLatePayment = value.BusinessObject.ChargeForLatePayment;
					BusinessObject.CreditTerms.DiscountForEarlyPayment = value.BusinessObject.DiscountForEarlyPayment;
					BusinessObject.CreditTerms.NumberOfDaysForBalanceDue = value.BusinessObject.NumberOfDaysForBalanceDue;
					BusinessObject.CreditTerms.NumberOfDaysForDiscount = value.BusinessObject.NumberOfDaysForDiscount;
				}
			}
		}

		public bool CanReverse => false;

		/// <summary>
		/// The stored foreign amount (null counts as zero) plus foreign tax. The result is never
		/// null.
		/// </summary>
		public decimal? AmountForeign => BusinessObject.AmountForeign.GetValueOrDefault() + TaxTotalForeign;

		[MultiCurrencyAmountMapping("Amount")]
		public virtual decimal BalanceDue
		{
			get
			{
				if (!ForeignCurrencyId.HasValue)
				{
					// In local currency, the total including tax minus paid to date: 110 total and
					// 40 paid gives 70.
					return Amount.Value - PaidToDate;
				}
				// In foreign currency, the foreign balance is converted and rounded: 150 at rate
				// 1.5 gives 100. A missing rate counts as 1.
				return RoundingUtility.RoundLocalCurrency(BalanceDueForeign.GetValueOrDefault() / CurrencyExchangeRate.GetValueOrDefault(1m));
			}
		}

		public virtual decimal? BalanceDueForeign
		{
			get
			{
				if (!ForeignCurrencyId.HasValue)
				{
					return null;
				}
				decimal? amountForeign = AmountForeign;
				decimal paidToDateForeign = PaidToDateForeign;
				if (!amountForeign.HasValue)
				{
					return null;
				}
				return amountForeign.GetValueOrDefault() - paidToDateForeign;
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All)]
		[BusinessEntityPropertyMapping("DateOccurred")]
		public DateTime DateOccurred
		{
			get
			{
				return BusinessObject.DateOccurred;
			}
			set
			{
				BusinessObject.DateOccurred = value;
				// Only the date part reaches the lines. Lines not yet built get the date later
				// from SetupFinancialLine.
				_lines?.Where((UIPurchaseOrderLineBase x) => x is UIPurchaseOrderFinancialLine).ForEach(delegate(UIPurchaseOrderLineBase y)
				{
					((UIPurchaseOrderFinancialLine)(object)y).DateOccurred = value.Date;
				});
				if (_freightLine != null)
				{
					_freightLine.DateOccurred = value.Date;
				}
			}
		}

		protected override void OnPropertyChanged(string propertyName)
		{
			base.OnPropertyChanged(propertyName);
			// The validity of the freight tax code depends on the currency (see
			// ExtendUIValidationResults), so its bindings are notified when the currency changes.
			if (propertyName == ObjectDescriber.GetName(() => ForeignCurrencyId))
			{
				InvokeUIPropertyChanged(ObjectDescriber.GetName(() => FreightTaxCode));
			}
		}

		protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
		{
			List<IUIValidationResult> list = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();
			// The extra check applies only when the wrapped property being validated is "TaxCode".
			if (wrappedPropertyName != "TaxCode")
			{
				return list;
			}
			// The error is reported on FreightTaxCode when the order is foreign and the freight
			// code's calculation method is not allowed on foreign transactions.
			if (ForeignCurrencyId.HasValue && TaxCodeCalculationMethod.NotAllowedForForeignTransaction(FreightTaxCode?.BusinessObject.CalculationMethod))
			{
				list.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => FreightTaxCode), Severity.Error, UIValidationCode.TaxCreationNotAllowedOnForeignTransaction, null));
			}
			return list;
		}

		[BusinessEntityPropertyMapping("CategoryId")]
		[EnterPurchasesCloneTag(CloneTypes.All)]
		public UICategoryLookup Category
		{
			get
			{
				if (_category == null)
				{
					_category = this.BuildLookup<UICategoryLookup, ICategoryLookup>(BusinessObject.CategoryId);
				}
				return _category;
			}
			set
			{
				// The new lookup is cached as given. Null clears the stored category id.
				_category = value;
				if (value != null)
				{
					BusinessObject.CategoryId = value.Id;
				}
				else
				{
					BusinessObject.CategoryId = null;
				}
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All)]
		[BusinessEntityPropertyMapping("Memo")]
		public string Memo
		{
			get
			{
				return BusinessObject.Memo;
			}
			set
			{
				// The value is trimmed; a null memo is stored as null.
				BusinessObject.Memo = value?.Trim();
			}
		}

		public string DefaultMemo
		{
			get
			{
				return _defaultMemo;
			}
			set
			{
				// Routing the value through Memo makes the default the trimmed, stored form: "
				// Note " gives "Note".
				Memo = value;
				_defaultMemo = Memo;
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All)]
		[BusinessEntityPropertyMapping("CardId")]
		public UICardLookup Card
		{
			get
			{
				return _card ?? (_card = this.BuildLookup<UICardLookup, ICardLookup>(BusinessObject.CardId));
			}
			set
			{
				// Assigning the same lookup does nothing. A new card clears the cached card entity
				// so CardEntity rebuilds it from the new lookup.
				if (_card != value)
				{
					_card = value;
					_cardEntity = null;
					if (_card != null)
					{
						BusinessObject.CardId = _card.Id;
					}
					else
					{
						BusinessObject.CardId = null;
					}
				}
			}
		}

		public UICard CardEntity
		{
			get
			{
				if (_cardEntity == null && Card != null)
				{
					// Null when there is no card or when the lookup's entity is not a UICard.
					_cardEntity = (Card.GetUIEntityFromLookup() as UICard);
				}
				return _cardEntity;
			}
		}

		public ISupplierBuyingDetailsLookup SupplierBuyingDetails
		{
			get
			{
				// Refetched whenever the card differs from the cached details. A card must be set.
				// A lookup that cannot be found throws HuxleyUIException.
				if (_supplierBuyingDetails == null || _supplierBuyingDetails.Id != Card.Id)
				{
					if (!Context.TryGetLookupObjectWithRefresh(Card.Id, out _supplierBuyingDetails))
					{
						throw new HuxleyUIException(UIExceptionCode.LookupObjectNotFoundInContext);
					}
				}
				return _supplierBuyingDetails;
			}
		}

		[BusinessEntityPropertyMapping("Amount")]
		public IUIAmount Amount
		{
			get
			{
				// A fresh UI amount is built on each read, and the tax total is added to it.
				// Changing the returned object does not change the stored amount.
				UISummaryAmount uiobject = this.BuildUIObject<IAmount, UISummaryAmount>(BusinessObject.Amount);
				uiobject.Value += TaxTotal;
				return uiobject;
			}
		}

		[MultiCurrencyAmountMapping("Amount")]
		public string AmountString
		{
			get
			{
				if (Context == null)
				{
					return string.Empty;
				}
				// Rounds half away from zero to two places: 250 foreign at rate 2 shows "= 125.00"
				// followed by the local currency code.
				decimal decimalDisplayValue = decimal.Round(AmountForeign.GetValueOrDefault() / CurrencyExchangeRate.GetValueOrDefault(1m), 2, MidpointRounding.AwayFromZero);
				return $"= {decimalDisplayValue:N2} {Context.CompanySettings.LocalCurrencyFormat.CurrencyCode}";
			}
		}

		public bool IsCloning { get; set; }

		public bool HasReceivedSomeItem => _hasReceivedSomeItem;

		public virtual UIPurchaseOrderLineList Lines
		{
			get
			{
				// Built once. After that, IsTaxInclusive, DateOccurred and the currency setters
				// update the cached list in place.
				if (_lines == null)
				{
					IPurchaseOrderFreightLine purchaseOrderFreightLine = BusinessObject.Lines.OfType<IPurchaseOrderFreightLine>().SingleOrDefault();
					// The freight line is moved to the end of the business list before wrapping,
					// so it always follows the other lines.
					if (purchaseOrderFreightLine != null && BusinessObject.Lines.Last() != purchaseOrderFreightLine)
					{
						BusinessObject.Lines.Remove(purchaseOrderFreightLine);
						BusinessObject.Lines.Add(purchaseOrderFreightLine);
					}
					// _lines is assigned before the layout is read below. EnterPurchasesLayoutType
					// and GetReceivedItemLines may call Lines again, and they then get this list
					// instead of starting a second build.
					_lines = this.BuildUIObject<IPurchaseOrderLineBase, UIPurchaseOrderLineList>(BusinessObject.Lines);
					_lines.Where((UIPurchaseOrderLineBase x) => x is UIPurchaseOrderFinancialLine).OfType<UIPurchaseOrderFinancialLine>().ForEach(delegate(UIPurchaseOrderFinancialLine x)
					{
						// Each financial line gets the order date, tax mode, foreign flag and
						// exchange rate, with a missing rate treated as 1.
						x.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, x.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1m));
					});
					_lines.LayoutType = EnterPurchasesLayoutType;
					_lines.ListChanged += _lines_ListChanged;
					IList<IReceiveItemEventLine> receivedItemLines = GetReceivedItemLines();
					if (receivedItemLines != null)
					{
						// Any non-null list sets the flag, even an empty one.
						_hasReceivedSomeItem = true;
						_lines.Where((UIPurchaseOrderLineBase x) => x is UIPurchaseOrderItemLine).OfType<UIPurchaseOrderItemLine>().ForEach(delegate(UIPurchaseOrderItemLine x)
						{
							x.SetupItemsReceived(receivedItemLines);
						});
					}
					_lines.Where((UIPurchaseOrderLineBase x) => x is UIPurchaseOrderItemLine).OfType<UIPurchaseOrderItemLine>().ForEach(delegate(UIPurchaseOrderItemLine x)
					{
						x.SetupItemLine();
					});
					// The parent order is injected last, after every line has been set up.
					_lines.InjectParentUIOrder(this);
				}
				return _lines;
			}
		}

		public IReceiveItemEvent ReceiveItemEvent { get; set; }

		protected IList<IReceiveItemEventLine> GetReceivedItemLines()
		{
			// Received quantities apply only to saved orders in item layout that have a
			// receive-item event attached.
			if (BusinessObject.IsNew || EnterPurchasesLayoutType != LayoutType.Item)
			{
				return null;
			}
			if (ReceiveItemEvent == null)
			{
				return null;
			}
			return ReceiveItemEvent.Lines;
		}

		protected void _lines_ListChanged(object sender, ListChangedEventArgs e)
		{
			switch (e.ListChangedType)
			{
			case ListChangedType.ItemAdded:
			{
				// A newly added financial line takes the order's parent link, date and tax mode,
				// so it matches the existing lines.
				UIPurchaseOrderFinancialLine uIPurchaseOrderFinancialLine = _lines[e.NewIndex] as UIPurchaseOrderFinancialLine;
				if (uIPurchaseOrderFinancialLine != null)
				{
					uIPurchaseOrderFinancialLine.InjectParentUIOrder(this);
					uIPurchaseOrderFinancialLine.DateOccurred = DateOccurred.Date;
					uIPurchaseOrderFinancialLine.IsTaxExclusive = IsTaxExclusive;
				}
				else if (_lines[e.NewIndex] is UIPurchaseOrderSubTotalLine)
				{
					// Adding a subtotal line marks the order dirty, as does any deletion. Other
					// change types are ignored.
					IsDirty = true;
				}
				break;
			}
			case ListChangedType.ItemDeleted:
				IsDirty = true;
				break;
			}
		}

		[BusinessEntityPropertyMapping(typeof(UIPurchaseOrderFreightLine), "Amount", isOverwriteExistingMapping: true)]
		[MultiCurrencyAmountMapping(typeof(UIPurchaseOrderFreightLine), "Amount")]
		[EnterPurchasesCloneTag(CloneTypes.All)]
		public decimal Freight
		{
			get
			{
				// Reads zero when there is no freight line. The getter does not create one.
				if (FreightLine != null)
				{
					return FreightLine.Amount;
				}
				return decimal.Zero;
			}
			set
			{
				if (FreightLine != null)
				{
					// Each amount change reapplies the cached freight tax code to the line. With
					// no freight line the value is dropped.
					FreightLine.Amount = value;
					FreightLine.TaxCode = _freightTaxCode;
				}
			}
		}

		[BusinessEntityPropertyMapping(typeof(UIPurchaseOrderFreightLine), "AmountForeign", isOverwriteExistingMapping: true)]
		[MultiCurrencyAmountMapping(typeof(UIPurchaseOrderFreightLine), "AmountForeign")]
		[EnterPurchasesCloneTag(CloneTypes.All)]
		public decimal FreightForeign
		{
			get
			{
				if (FreightLine == null)
				{
					return decimal.Zero;
				}
				return FreightLine.AmountForeign;
			}
			set
			{
				if (FreightLine != null)
				{
					FreightLine.AmountForeign = value;
					FreightLine.TaxCode = _freightTaxCode;
				}
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All)]
		[BusinessEntityPropertyMapping(typeof(UIPurchaseOrderFreightLine), "TaxCode", isOverwriteExistingMapping: true)]
		public UITaxCode FreightTaxCode
		{
			get
			{
				if (FreightLine != null)
				{
					return FreightLine.TaxCode;
				}
				return null;
			}
			set
			{
				// The code is cached even when no freight line exists yet. MakeFreightLine keeps a
				// cached code rather than replacing it with the new line's own code.
				_freightTaxCode = value;
				if (FreightLine != null)
				{
					FreightLine.TaxCode = value;
				}
			}
		}

		public UIPurchaseOrderFreightLine FreightLine
		{
			get
			{
				if (_freightLine == null)
				{
					// Only wraps an existing business freight line. Use MakeFreightLine to add one
					// when there is none.
					IPurchaseOrderLineBase purchaseOrderLineBase = BusinessObject.Lines.SingleOrDefault((IPurchaseOrderLineBase x) => x is IPurchaseOrderFreightLine);
					if (purchaseOrderLineBase != null)
					{
						_freightLine = this.BuildUIObject<IPurchaseOrderFreightLine, UIPurchaseOrderFreightLine>(purchaseOrderLineBase as IPurchaseOrderFreightLine);
						_freightLine.InjectParentUIOrder(this);
						_freightLine.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, purchaseOrderLineBase as IPurchaseOrderFinancialLine, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1m));
						// The cached code is the line's own code unless one was set before. Freight
						// and FreightForeign reapply it on each amount change.
						_freightTaxCode = _freightTaxCode ?? _freightLine.TaxCode;
					}
				}
				return _freightLine;
			}
		}

		public void RemoveFreightLine()
		{
			// Removes the business line and clears both caches, so a later MakeFreightLine starts
			// with no tax code.
			IPurchaseOrderFreightLine purchaseOrderFreightLine = BusinessObject.Lines.SingleOrDefault((IPurchaseOrderLineBase a) => a is IPurchaseOrderFreightLine) as IPurchaseOrderFreightLine;
			if (purchaseOrderFreightLine != null)
			{
				BusinessObject.Lines.Remove(purchaseOrderFreightLine);
			}
			_freightLine = null;
			_freightTaxCode = null;
		}

		public void MakeFreightLine(IPurchaseOrderFreightLine newFreightLine = null)
		{
			// Does nothing if a wrapper already exists. Otherwise it reuses a business freight
			// line if there is one, or adds a new one.
			if (_freightLine != null)
			{
				return;
			}
			if (BusinessObject.Lines.SingleOrDefault((IPurchaseOrderLineBase a) => a is IPurchaseOrderFreightLine) is IPurchaseOrderFreightLine purchaseOrderFreightLine)
			{
				_freightLine = this.BuildUIObject<IPurchaseOrderFreightLine, UIPurchaseOrderFreightLine>(purchaseOrderFreightLine);
				_freightLine.InjectParentUIOrder(this);
			}
			else
			{
				if (newFreightLine == null)
				{
					// Without a supplied line, the purchase order service provides a new freight
					// line.
					IIntPurchaseOrderService orderService = Context.CreateService<IIntPurchaseOrderService>();
					_freightLine = this.BuildUIObject<IPurchaseOrderFreightLine, UIPurchaseOrderFreightLine>(orderService.GetNewFreightLine());
				}
				else
				{
					_freightLine = this.BuildUIObject<IPurchaseOrderFreightLine, UIPurchaseOrderFreightLine>(newFreightLine);
				}
				// A newly made line is appended to the business lines. A line that already existed
				// is not moved here.
				BusinessObject.Lines.Add(_freightLine.BusinessObject);
				_freightLine.InjectParentUIOrder(this);
				// Only new lines take the default freight account, using the first default account
				// whose setting type matches, if there is one.
				if (Context.DefaultAccounts.Any((IUIDefaultAccount x) => x.SettingType == DefaultAccountSettingType.D_THD_CUSTOMER_FREIGHT))
				{
					_freightLine.SetDefaultAccount(Context.DefaultAccounts.First((IUIDefaultAccount a) => a.SettingType == DefaultAccountSettingType.D_THD_CUSTOMER_FREIGHT).AccountId);
				}
			}
			_freightLine.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, _freightLine.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1m));
			_freightTaxCode = _freightTaxCode ?? _freightLine.TaxCode;
		}

		[EnterPurchasesCloneTag(CloneTypes.All)]
		public string Address
		{
			get
			{
				return BusinessObject.Address;
			}
			set
			{
				BusinessObject.Address = value;
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All)]
		[BusinessEntityPropertyMapping("ReferenceForCard")]
		public string SupplierInvoiceIdentifier
		{
			get
			{
				return BusinessObject.ReferenceForCard ?? string.Empty;
			}
			set
			{
				BusinessObject.ReferenceForCard = value;
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All, CloneTargets.Target1)]
		public string ForeignCurrencyCode
		{
			get
			{
				return BusinessObject.ForeignCurrencyCode;
			}
			set
			{
				BusinessObject.ForeignCurrencyCode = value;
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All, 0)]
		public int? ForeignCurrencyId
		{
			get
			{
				return BusinessObject.ForeignCurrencyId;
			}
			set
			{
				if (BusinessObject.ForeignCurrencyId == value)
				{
					return;
				}
				// Records both states so the lines know the direction of the change: going from
				// none to 5 passes wasLocal true and isLocal false.
				bool wasLocalCurrency = !BusinessObject.ForeignCurrencyId.HasValue;
				BusinessObject.ForeignCurrencyId = value;
				OnAfterCurrencyIdChanged(wasLocalCurrency, !value.HasValue);
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All, CloneTargets.Target2)]
		public decimal? CurrencyExchangeRate
		{
			get
			{
				return BusinessObject.CurrencyExchangeRate;
			}
			set
			{
				// Recalculation runs only when the rate actually changes.
				if (!(BusinessObject.CurrencyExchangeRate == value))
				{
					decimal? currencyExchangeRate = BusinessObject.CurrencyExchangeRate;
					BusinessObject.CurrencyExchangeRate = value;
					OnAfterCurrencyExchangeRate(currencyExchangeRate, value);
				}
			}
		}

		public string CustomerPurchaseOrderIdentifier { get; set; }

		[EnterPurchasesCloneTag(CloneTypes.All)]
		public bool IsTaxInclusive
		{
			get
			{
				// Stored as a flag in the business object's property bag. Reading a missing flag
				// adds it as false, so even a read can change the bag.
				if (BusinessObject.Properties.ContainsKey(EventPropertyKeys.IsTaxInclusiveOnScreen))
				{
					return BusinessObject.Properties[EventPropertyKeys.IsTaxInclusiveOnScreen].ToBoolOrDefault();
				}
				BusinessObject.Properties.Add(EventPropertyKeys.IsTaxInclusiveOnScreen, new PropertyObject(boolValue: false));
				return false;
			}
			set
			{
				if (IsTaxInclusive != value)
				{
					PropertyObject propertyObject = new PropertyObject(value);
					if (!BusinessObject.Properties.ContainsKey(EventPropertyKeys.IsTaxInclusiveOnScreen))
					{
						BusinessObject.Properties.Add(EventPropertyKeys.IsTaxInclusiveOnScreen, propertyObject);
					}
					else
					{
						BusinessObject.Properties[EventPropertyKeys.IsTaxInclusiveOnScreen] = propertyObject;
					}
					// Lines and freight carry the inverse flag. The Reset notification makes bound
					// views reload every line.
					_lines?.SetIsTaxExclusive(!value);
					if (_freightLine != null)
					{
						_freightLine.IsTaxExclusive = !value;
					}
					if (_lines != null)
					{
						Lines.InvokeListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
					}
					IsDirty = true;
				}
			}
		}

		public bool IsTaxExclusive => !IsTaxInclusive;

		public virtual bool IsConverted
		{
			get
			{
				return _isConverted;
			}
			set
			{
				_isConverted = value;
				BusinessObject.IsConverted = value;
				// Only setting true marks the order dirty. Setting false still updates the
				// business object.
				if (_isConverted)
				{
					IsDirty = true;
				}
			}
		}

		[MultiCurrencyAmountMapping(typeof(UIPurchaseOrderFinancialLine), "Amount")]
		public decimal SubTotal
		{
			get
			{
				if (!ForeignCurrencyId.HasValue)
				{
					// In local currency, the sum of the financial line amounts. In foreign
					// currency, the foreign subtotal is converted and rounded in the same way as
					// BalanceDue.
					return Lines.OfType<UIPurchaseOrderFinancialLine>().Sum((UIPurchaseOrderFinancialLine line) => line.Amount);
				}
				return RoundingUtility.RoundLocalCurrency(SubTotalForeign / CurrencyExchangeRate.GetValueOrDefault(1m));
			}
		}

		[MultiCurrencyAmountMapping(typeof(UIPurchaseOrderFinancialLine), "AmountForeign")]
		public decimal SubTotalForeign
		{
			get
			{
				return Lines.OfType<UIPurchaseOrderFinancialLine>().Sum((UIPurchaseOrderFinancialLine line) => line.AmountForeign);
			}
		}

		[MultiCurrencyAmountMapping(typeof(UIPurchaseOrderFinancialLine), "EffectiveTaxAmount")]
		public decimal TaxTotal
		{
			get
			{
				// Freight tax is added separately from the financial lines.
				decimal num = Lines.OfType<UIPurchaseOrderFinancialLine>().Sum((UIPurchaseOrderFinancialLine y) => y.TaxAmount);
				if (FreightLine != null)
				{
					num += FreightLine.TaxAmount;
				}
				return num;
			}
		}

		public decimal TaxTotalForeign
		{
			get
			{
				decimal num = Lines.OfType<UIPurchaseOrderFinancialLine>().Sum((UIPurchaseOrderFinancialLine y) => y.TaxAmountForeign);
				if (FreightLine != null)
				{
					num += FreightLine.TaxAmountForeign;
				}
				return num;
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All)]
		public LayoutType EnterPurchasesLayoutType
		{
			get
			{
				// The stored "Layout" value takes priority. Without it, the layout is inferred
				// from the lines.
				if (BusinessObject.Properties.TryGetValue("Layout", out var propertyObject) && propertyObject != null)
				{
					return (LayoutType)propertyObject.ToIntOrDefault();
				}
				if (Lines.OfType<UIPurchaseOrderItemLine>().Any())
				{
					return LayoutType.Item;
				}
				// Inference: any item line gives Item. Otherwise the first financial line's
				// business type gives Miscellaneous or Professional, and anything else, including
				// no lines, gives Services.
				UIPurchaseOrderFinancialLine uIPurchaseOrderFinancialLine = (UIPurchaseOrderFinancialLine)Lines.OfType<IUIFinancialLine>().FirstOrDefault();
				if (uIPurchaseOrderFinancialLine == null)
				{
					return LayoutType.Services;
				}
				if (uIPurchaseOrderFinancialLine.BusinessObject is IPurchaseOrderMiscellaneousLine)
				{
					return LayoutType.Miscellaneous;
				}
				if (uIPurchaseOrderFinancialLine.BusinessObject is IPurchaseOrderProfessionalLine)
				{
					return LayoutType.Professional;
				}
				return LayoutType.Services;
			}
			set
			{
				// The list is updated first, then the value is stored as an int under "Layout".
				// The change is raised under that key, not under this property's name.
				Lines.LayoutType = value;
				if (BusinessObject.Properties.ContainsKey("Layout"))
				{
					BusinessObject.Properties["Layout"] = new PropertyObject((int)value);
				}
				else
				{
					BusinessObject.Properties.Add("Layout", new PropertyObject((int)value));
				}
				InvokeUIPropertyChanged("Layout");
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All)]
		[BusinessEntityPropertyMapping("ShippingMethodId")]
		public UIShippingMethodLookup ShippingMethod
		{
			get
			{
				// The lookup is built only when an id is stored, so a missing method stays null.
				if (_shippingMethod == null && BusinessObject.ShippingMethodId.HasValue)
				{
					_shippingMethod = this.BuildLookup<UIShippingMethodLookup, IShippingMethodLookup>(BusinessObject.ShippingMethodId);
				}
				return _shippingMethod;
			}
			set
			{
				_shippingMethod = value;
				if (value != null)
				{
					BusinessObject.ShippingMethodId = value.Id;
				}
				else
				{
					BusinessObject.ShippingMethodId = null;
				}
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All)]
		public string Comment
		{
			get
			{
				return BusinessObject.Comment ?? string.Empty;
			}
			set
			{
				BusinessObject.Comment = value;
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All)]
		public DateTime? PromisedDate
		{
			get
			{
				return BusinessObject.PromisedDate;
			}
			set
			{
				BusinessObject.PromisedDate = value;
			}
		}

		public object PromisedDateBinding
		{
			get
			{
				return BusinessObject.PromisedDate;
			}
			set
			{
				// An object-typed binding target. Null or a boxed DateTime casts cleanly; any
				// other value throws InvalidCastException.
				BusinessObject.PromisedDate = (DateTime?)value;
			}
		}

		[EnterPurchasesCloneTag(CloneTypes.All)]
		[BusinessEntityPropertyMapping("DocumentActionIntended")]
		public UIDocumentAction DeliveryStatus
		{
			get
			{
				return UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(BusinessObject.DocumentActionIntended);
			}
			set
			{
				BusinessObject.DocumentActionIntended = UIDocumentActionMethods.ConvertUIDocumentActionToDocumentAction(value);
			}
		}

		public decimal DebitAmount => decimal.Zero;

		public string Status => "Order";

		/// <summary>
		/// A new mutable amount wrapper is built on every read. PaidToDate reads its value through
		/// this.
		/// </summary>
		public IUIMutableAmount PaidToDateMutable => this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.PaidToDate);

		[MultiCurrencyAmountMapping("PaidToDate")]
		public decimal PaidToDate => PaidToDateMutable.Value;

		public decimal PaidToDateForeign => BusinessObject.PaidToDateForeign;

		public string SupplierName
		{
			get
			{
				if (Card != null)
				{
					return Card.CardName;
				}
				return string.Empty;
			}
		}

		public DateTime? DateClosed => null;

		public int? CardId => BusinessObject.CardId;

		public string PurchaseType => "Order";

		[EnterPurchasesCloneTag(CloneTypes.All)]
		public UICardLookup CardForAddress
		{
			get
			{
				return _cardForAddress;
			}
			set
			{
				_cardForAddress = value;
				// The address card counts as chosen only when it differs from the order's card.
				if (Card != null && _cardForAddress != null && Card.Id != _cardForAddress.Id)
				{
					_isCardForAddressSet = true;
				}
			}
		}

		public void SetCardForAddress(UICardLookup card)
		{
			// Requires a non-null card. Choosing a card with a different id, or a first card,
			// marks it as chosen.
			if (_cardForAddress == null || _cardForAddress.Id != card.Id)
			{
				_cardForAddress = card;
				_isCardForAddressSet = true;
			}
		}

		public void SetCardForAddress(UICardLookup card, bool cardChange)
		{
			// Used when the card changes. The chosen address card survives unless cardChange is
			// true. The chosen flag is not cleared here.
			if (!_isCardForAddressSet || cardChange)
			{
				_cardForAddress = card;
			}
		}

		public void SetAddress(string address)
		{
			Address = address;
		}

		public void SetAddress(int index)
		{
			// The address comes from the address card if one is set. Otherwise it is empty when
			// there is no card, or taken from the order card's entity.
			if (_cardForAddress != null)
			{
				Address = AddressFormatter.GetCardFullAddressByIndex(Context, _cardForAddress.Id, index);
			}
			else if (Card == null)
			{
				Address = "";
			}
			else
			{
				Address = ((UICard)Card.GetUIEntityFromLookup()).GetCardFullAddressByIndex(index);
			}
		}

		internal void RecalculateAllTax()
		{
			// Line tax is recalculated first, then the freight tax.
			if (Lines != null)
			{
				Lines.RecalculateAllTax();
				if (FreightLine != null)
				{
					FreightLine.CalculateTaxAmount();
				}
			}
		}

		/// <summary>
		/// Saving is offered only when there are unsaved changes.
		/// </summary>
		public override bool CanPerformSave => IsDirty;

		public IList<IUIEnterPurchasesLineBase> GetLines()
		{
			return Lines.OfType<IUIEnterPurchasesLineBase>().ToList();
		}

		public IUIEnterPurchasesLineBase GetFreightLine()
		{
			return FreightLine;
		}

		IEnumerable<IUIFinancialLine> IUIBaseGetFinancialLines.GetFinancialLines()
		{
			// Combines the ordinary lines and the freight line into one sequence of financial
			// lines.
			return new UIPurchaseOrderFinancialLineList(Lines, FreightLine);
		}

		UITerm IUICreditTerms.CreditTerms => CreditTerms;

		string IUICreditTerms.EventId => EventId;

		[MultiCurrencyAmountMapping("Amount")]
		decimal IUICreditTerms.TotalAmount => Amount.Value;

		DateTime IUICreditTerms.SaleDate => DateOccurred.Date;

		/// <summary>
		/// Requires a card. With none set, this throws.
		/// </summary>
		string IUICreditTerms.CustomerName => Card.CardName;

		DateTime IUIPurchaseTerms.DiscountDate => BusinessObject.DiscountDate;

		IUIAmount IUIPurchaseTerms.DiscountAmount => this.BuildUIObject<IAmount, UIAmount>(BusinessObject.DiscountAmount);

		DateTime IUIPurchaseTerms.DueDate => BusinessObject.DueDate;

		[MultiCurrencyAmountMapping("Amount")]
		decimal IUIPurchaseTerms.MonthFinanceCharge => BalanceDue * Convert.ToDecimal((double)CreditTerms.BusinessObject.ChargeForLatePayment / 100.0);

		[EnterPurchasesCloneTag(CloneTypes.All)]
		public UITaxCode SupplierTaxCode
		{
			get
			{
				return _supplierTaxCode;
			}
			set
			{
				_supplierTaxCode = value;
			}
		}
		#endregion

		private UITaxCode _supplierTaxCode;

		[EnterPurchasesCloneTag(CloneTypes.All)]
		[BusinessEntityPropertyMapping("TaxablePaymentsReporting")]
		public bool? TaxablePaymentsReporting
		{
			get
			{
				return base.BusinessObject.TaxablePaymentsReporting;
			}
			set
			{
				base.BusinessObject.TaxablePaymentsReporting = value;
			}
		}

		public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
		{
			// Mappings declared against the freight line type resolve to FreightLine, which may be
			// null. This is how the freight property attributes reach the line.
			if (mapping != null && mapping.MappedType == typeof(UIPurchaseOrderFreightLine))
			{
				return FreightLine;
			}
			return base.GetObjectByMapping(mapping);
		}

		protected void OnAfterCurrencyIdChanged(bool wasLocalCurrency, bool isLocalCurrency)
		{
			// Skipped during cloning. Lines are converted only if there are any, and freight is
			// converted separately.
			if (!IsCloning)
			{
				if (Lines != null && Lines.Count != 0)
				{
					Lines.HandleCurrencyChange(wasLocalCurrency, isLocalCurrency);
				}
				if (FreightLine != null)
				{
					FreightLine.HandleCurrencyChange(wasLocalCurrency, isLocalCurrency);
				}
			}
		}

		protected virtual void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
		{
			// Nothing is recalculated when the new rate is null. When it runs, freight tax is
			// recomputed before its local amount is derived from the foreign one.
			if (Lines != null && BusinessObject.CurrencyExchangeRate.HasValue)
			{
				Lines.CalculateLocalAmountsFromForeignAmounts();
				if (FreightLine != null)
				{
					FreightLine.CalculateTaxAmount();
					FreightLine.CalculateLocalAmountFromForeignAmount();
				}
			}
		}
	}
}
