/*
 * Wraps a purchase quote business object so screens can bind to it, passing most properties
 * straight through and adding derived totals, placeholders and supplier-related lookups. The line
 * list and the freight line wrapper are built lazily from the business object's lines, and the
 * freight line is kept last. Both are given the quote's date, tax-inclusive setting and currency
 * state when they are built, and are updated again whenever those values change. The tax-inclusive
 * flag and the layout are stored in the business object's Properties dictionary rather than in
 * fields. Amounts and tax totals are summed from the financial lines, with the freight line's tax
 * added on.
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
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Presentation.API.Dispatcher;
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
    public partial class UIPurchaseQuote : UIEntity<IPurchaseQuote>, IUIPurchaseRegister, IUICardAdressHelper, IUIBaseGetFinancialLines, IUIPurchaseTerms, IUICreditTerms,
        IUIPurchaseLinkAccountHelper, IUIEnterPurchases, IUIForeignCurrencyTransaction
    {
        /// <summary>
        /// Built on first read of CreditTerms, released in Cleanup, and re-pointed at the new terms
        /// object in OnBusinessObjectChanged.
        /// </summary>
        private UITerm _creditTerm;
        private UICategoryLookup _category;
        private string _defaultMemo;
        private UICardLookup _card;
        /// <summary>
        /// Cache for the full card behind Card; the Card setter clears it so CardEntity resolves
        /// again for the new supplier.
        /// </summary>
        private UICard _cardEntity;
        /// <summary>
        /// Cached supplier details, fetched again whenever the cached Id no longer matches Card.Id.
        /// </summary>
        private ISupplierBuyingDetailsLookup _supplierBuyingDetails;
        /// <summary>
        /// Stays null until Lines is first read; members that must not force the list to be built
        /// test this field with ?. instead of using Lines.
        /// </summary>
        private UIPurchaseQuoteLineList _lines;
        /// <summary>
        /// Freight tax code remembered apart from the freight line, so a code chosen before the
        /// line exists survives MakeFreightLine, and the Freight and FreightForeign setters write
        /// it back onto the line.
        /// </summary>
        private UITaxCode _freightTaxCode;
        private UIPurchaseQuoteFreightLine _freightLine;
        private UIShippingMethodLookup _shippingMethod;
        /// <summary>
        /// Set when an address card is chosen on purpose; while it is true, SetCardForAddress(card,
        /// false) leaves the chosen card in place.
        /// </summary>
        private bool _isCardForAddressSet;
        private UICardLookup _cardForAddress;

        /// <summary>
        /// When true, GetValidationResults sends the quote through the template-editing validation
        /// path instead of the normal one.
        /// </summary>
        public bool IsInEditTemplateMode { get; set; }

        /// <summary>
        /// Fetched from Context.CreateService on each access; nothing is cached here.
        /// </summary>
        private IPurchaseQuoteTemplateService PurchaseQuoteTemplateService
        {
            get { return Context.CreateService<IPurchaseQuoteTemplateService>(); }
        }

        /// <summary>
        /// Only the quote itself, and only in template mode, is validated by the template rules;
        /// every other object, and every call outside template mode, goes to the base validation
        /// with the background flag passed on unchanged.
        /// </summary>
        protected override IEnumerable<IValidationResult> GetValidationResults(
            object businessObject,
            IEnumerable<string> propertyNames,
            bool shouldRunInBackground = true)
        {
            if (IsInEditTemplateMode && businessObject is IPurchaseQuote quote)
            {
                return GetValidationResultsOnEditTemplateMode(quote, propertyNames);
            }

            return base.GetValidationResults(
                businessObject,
                propertyNames,
                shouldRunInBackground);
        }

        public UIPurchaseQuote(IPurchaseQuote purchaseQuote) : base(purchaseQuote)
        {

        }

        /// <summary>
        /// Releases only the wrappers that have actually been built, then lets the base class
        /// finish its own cleanup.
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

        [BusinessEntityPropertyMapping("EventId")]
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public string EventId
        {
            get
            {
                if (string.IsNullOrEmpty(BusinessObject.EventId))
                {
                    return Languages.Enum_Transactions_AutoIncrement;
                }

                return BusinessObject.EventId;
            }

            set
            {
                if (string.IsNullOrEmpty(value) || string.Equals(Languages.Enum_Transactions_AutoIncrement,
                    value,
                    StringComparison.CurrentCultureIgnoreCase))
                {
                    BusinessObject.EventId = null;
                }
                else
                {
                    int id;
                    if (int.TryParse(value, out id)
                        && id > 0)
                    {
                        BusinessObject.EventId = id.ToString("d8");
                    }
                    else
                    {
                        BusinessObject.EventId = value;
                    }
                }
            }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public string Address
        {
            get { return BusinessObject.Address; }
            set { BusinessObject.Address = value; }
        }

        /// <summary>
        /// A quote carries no outstanding balance, so this is fixed at zero.
        /// </summary>
        public decimal BalanceDue
        {
            get
            {
                return 0M;
            }
        }

        [BusinessEntityPropertyMapping("DateOccurred")]
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public DateTime DateOccurred
        {
            get { return BusinessObject.DateOccurred; }
            // The date part is pushed to every financial line already built and to the freight
            // line. Lines built later receive it through SetupFinancialLine instead.
            set
            {
                BusinessObject.DateOccurred = value;
                _lines?.Where(x => x is UIPurchaseQuoteFinancialLine).ForEach(y => ((UIPurchaseQuoteFinancialLine)y).DateOccurred = value.Date);
                if (_freightLine != null)
                {
                    _freightLine.DateOccurred = value.Date;
                }
            }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public UITerm CreditTerms
        {
            // Returns no terms until a supplier card is chosen. After that the wrapper is built
            // once and reused.
            get
            {
                if (Card == null)
                {
                    return null;
                }

                if (_creditTerm == null)
                {
                    _creditTerm = BuildUIObject<ITerm, UITerm>(BusinessObject.CreditTerms);
                }

                return _creditTerm;
            }

            // The five term values are copied into the existing terms object instead of replacing
            // it, so the cached _creditTerm wrapper keeps pointing at live data. A null value is
            // ignored.
            set
            {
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

        [BusinessEntityPropertyMapping("CategoryId")]
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public UICategoryLookup Category
        {
            get
            {
                if (_category == null)
                {
                    _category = BuildLookup<UICategoryLookup, ICategoryLookup>(BusinessObject.CategoryId);
                }

                return _category;
            }

            set
            {
                _category = value;
                if (value != null)
                {
                    BusinessObject.CategoryId = value.Id;
                }
                else
                {
                    BusinessObject.CategoryId = default(int?);
                }
            }
        }

        [BusinessEntityPropertyMapping("Memo")]
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public string Memo
        {
            get { return BusinessObject.Memo; }
            // Trim is called on the value; a null memo is stored as null.
            set { BusinessObject.Memo = value?.Trim(); }
        }

        /// <summary>
        /// The value is written through Memo first, so the default keeps the trimmed text: " Parts
        /// order " sets both Memo and DefaultMemo to "Parts order".
        /// </summary>
        public string DefaultMemo
        {
            get { return _defaultMemo; }
            set
            {
                Memo = value;
                _defaultMemo = Memo;
            }
        }

        /// <summary>
        /// Saving is offered only once something has changed.
        /// </summary>
        public override bool CanPerformSave
        {
            get { return IsDirty; }
        }

        [BusinessEntityPropertyMapping("CardId")]
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public UICardLookup Card
        {
            get { return _card ?? (_card = BuildLookup<UICardLookup, ICardLookup>(BusinessObject.CardId)); }
            set
            {
                if (_card == value)
                {
                    return;
                }

                _card = value;

                _cardEntity = null;

                if (_card != null)
                {
                    BusinessObject.CardId = _card.Id;
                }
                else
                {
                    BusinessObject.CardId = default(int?);
                }
            }
        }

        /// <summary>
        /// Resolved from the Card lookup on demand and reused until Card changes. It is null when
        /// there is no card or when the resolved entity is not a UICard.
        /// </summary>
        public UICard CardEntity
        {
            get
            {
                if (_cardEntity == null
                    && Card != null)
                    _cardEntity = Card.GetUIEntityFromLookup() as UICard;
                return _cardEntity;
            }
        }

        /// <summary>
        /// Card must be set, because its Id is read directly. If the refreshed lookup cannot be
        /// loaded, a HuxleyUIException with ObjectNotLoaded is thrown instead of returning stale
        /// details.
        /// </summary>
        public ISupplierBuyingDetailsLookup SupplierBuyingDetails
        {
            get
            {
                if (_supplierBuyingDetails == null || _supplierBuyingDetails.Id != this.Card.Id)
                {
                    bool b = Context.TryGetLookupObjectWithRefresh(this.Card.Id, out _supplierBuyingDetails);

                    if (b == false)
                    {
                        throw new HuxleyUIException(UIExceptionCode.ObjectNotLoaded);
                    }
                }

                return _supplierBuyingDetails;
            }
        }

        /// <summary>
        /// While true, a change of currency id does not convert line amounts, so values copied
        /// during cloning are kept as they are.
        /// </summary>
        public bool IsCloning { get; set; }

        [BusinessEntityPropertyMapping("Amount")]
        public IUIAmount Amount
        {
            get
            {
                var amount = BuildUIObject<IAmount, UISummaryAmount>(BusinessObject.Amount);
                amount.Value += TaxTotal;
                return amount;
            }
        }

        /// <summary>
        /// A missing foreign amount counts as zero before the foreign tax is added, so the result
        /// always has a value.
        /// </summary>
        public decimal? AmountForeign
        {
            get { return BusinessObject.AmountForeign.GetValueOrDefault() + TaxTotalForeign; }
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

                var roundedAmount = Math.Round(AmountForeign.GetValueOrDefault() / CurrencyExchangeRate.GetValueOrDefault(1M), 2, MidpointRounding.AwayFromZero);
                return string.Format("= {0:N2} {1}", roundedAmount, Context.CompanySettings.LocalCurrencyFormat.CurrencyCode);
            }
        }

        public UIPurchaseQuoteLineList Lines
        {
            // On first read the freight business line is moved to the end of the business lines,
            // so the list and later additions keep freight last; at most one freight line may
            // exist, or SingleOrDefault throws. Each financial line then receives the date, tax
            // mode, currency flag and exchange rate (1 when missing), and each item line runs its
            // own setup.
            get
            {
                if (_lines == null)
                {
                    var freightLine = BusinessObject.Lines.OfType<IPurchaseQuoteFreightLine>().SingleOrDefault();
                    if (freightLine != null && BusinessObject.Lines.Last() != freightLine)
                    {
                        BusinessObject.Lines.Remove(freightLine);
                        BusinessObject.Lines.Add(freightLine);
                    }

                    _lines = BuildUIObject<IPurchaseQuoteLineBase, UIPurchaseQuoteLineList>(BusinessObject.Lines);
                    _lines.Where(x => x is UIPurchaseQuoteFinancialLine)
                        .Cast<UIPurchaseQuoteFinancialLine>()
                        .ForEach(
                            x => x
                                .SetupFinancialLine(
                                    DateOccurred.Date,
                                    IsTaxExclusive,
                                    x.BusinessObject,
                                    BusinessObject.ForeignCurrencyId.HasValue,
                                    BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1.0m)));
                    _lines.Where(x => x is UIPurchaseQuoteItemLine).Cast<UIPurchaseQuoteItemLine>().ForEach(x => x.SetupItemLine());

                    // _lines is already assigned at this point, so when the layout getter reads
                    // Lines to work out a layout it gets this list back instead of recursing. That
                    // getter also stores the layout it derives.
                    _lines.LayoutType = EnterPurchasesLayoutType;

                    _lines.ListChanged += _lines_ListChanged;

                    _lines.InjectParentUIQuote(this);

                }
                return _lines;
            }
        }

        /// <summary>
        /// A newly added financial line is linked to this quote and given the current date and tax
        /// mode. An added subtotal line, or any deletion, marks the quote dirty. Other kinds of
        /// list change are ignored.
        /// </summary>
        private void _lines_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    var quoteFinancialLine = _lines[e.NewIndex] as UIPurchaseQuoteFinancialLine;
                    if (quoteFinancialLine != null)
                    {
                        quoteFinancialLine.InjectParentUIQuote(this);
                        quoteFinancialLine.DateOccurred = DateOccurred.Date;
                        quoteFinancialLine.IsTaxExclusive = IsTaxExclusive;
                    }
                    else if (_lines[e.NewIndex] is UIPurchaseQuoteSubTotalLine)
                    {
                        IsDirty = true;
                    }
                    break;
                case ListChangedType.ItemDeleted:
                    {
                        IsDirty = true;
                        break;
                    }
            }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping(typeof(UIPurchaseQuoteFreightLine), "Amount", true)]
        [MultiCurrencyAmountMapping(typeof(UIPurchaseQuoteFreightLine), "Amount")]
        public decimal Freight
        {
            get
            {
                return FreightLine?.Amount ?? 0.0m;
            }
            set
            {
                if (FreightLine != null)
                {
                    FreightLine.Amount = value;
                    FreightLine.TaxCode = _freightTaxCode;
                }
            }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping(typeof(UIPurchaseQuoteFreightLine), "AmountForeign", true)]
        [MultiCurrencyAmountMapping(typeof(UIPurchaseQuoteFreightLine), "AmountForeign")]
        public decimal FreightForeign
        {
            get
            {
                return FreightLine?.AmountForeign ?? 0.0m;
            }
            set
            {
                if (FreightLine == null)
                {
                    return;
                }

                FreightLine.AmountForeign = value;
                FreightLine.TaxCode = _freightTaxCode;
            }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping(typeof(UIPurchaseQuoteFreightLine), "TaxCode", true)]
        public UITaxCode FreightTaxCode
        {
            get
            {
                return FreightLine?.TaxCode;
            }
            set
            {
                _freightTaxCode = value;

                if (FreightLine != null)
                {
                    FreightLine.TaxCode = value;
                }
            }
        }

        /// <summary>
        /// Wraps an existing freight business line on first read but never creates one; it returns
        /// null until MakeFreightLine adds a line. The line's own tax code is remembered only if no
        /// freight code was set before.
        /// </summary>
        public UIPurchaseQuoteFreightLine FreightLine
        {
            get
            {
                if (_freightLine == null)
                {
                    var line = BusinessObject.Lines.SingleOrDefault(x => x is IPurchaseQuoteFreightLine);
                    if (line != null)
                    {
                        _freightLine = BuildUIObject<IPurchaseQuoteFreightLine, UIPurchaseQuoteFreightLine>(line as IPurchaseQuoteFreightLine);
                        _freightLine.InjectParentUIQuote(this);
                        _freightLine.SetupFinancialLine(
                            DateOccurred.Date,
                            IsTaxExclusive,
                            line as IPurchaseQuoteFinancialLine,
                            BusinessObject.ForeignCurrencyId.HasValue,
                            BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1.0m));
                        _freightTaxCode = _freightTaxCode ?? _freightLine.TaxCode;
                    }
                }
                return _freightLine;
            }
        }

        /// <summary>
        /// Removes the freight business line if there is one, then drops both the wrapper and the
        /// remembered tax code, so the next freight line starts from its own code.
        /// </summary>
        public void RemoveFreightLine()
        {
            var line = BusinessObject.Lines.SingleOrDefault(a => a is IPurchaseQuoteFreightLine) as IPurchaseQuoteFreightLine;
            if (line != null)
            {
                BusinessObject.Lines.Remove(line);
            }

            _freightLine = null;
            _freightTaxCode = null;
        }

        /// <summary>
        /// Does nothing once a wrapper exists. An existing freight business line is only wrapped.
        /// Otherwise the supplied line, or a new one from the purchase quote service, is appended
        /// to the end of the business lines, which keeps freight last. Only such a new line
        /// receives the configured purchase freight default account, and it is set before
        /// SetupFinancialLine runs.
        /// </summary>
        public void MakeFreightLine(IPurchaseQuoteFreightLine newFreightLine = null)
        {
            if (_freightLine == null)
            {
                var line = BusinessObject.Lines.SingleOrDefault(a => a is IPurchaseQuoteFreightLine) as IPurchaseQuoteFreightLine;
                if (line == null)
                {
                    if (newFreightLine == null)
                    {
                        var intPurchaseQuoteService = Context.CreateService<IIntPurchaseQuoteService>();
                        _freightLine = BuildUIObject<IPurchaseQuoteFreightLine, UIPurchaseQuoteFreightLine>(intPurchaseQuoteService.GetNewFreightLine());
                    }
                    else
                    {
                        _freightLine = BuildUIObject<IPurchaseQuoteFreightLine, UIPurchaseQuoteFreightLine>(newFreightLine);
                    }

                    BusinessObject.Lines.Add(_freightLine.BusinessObject);
                    _freightLine.InjectParentUIQuote(this);

                    if (Context.DefaultAccounts.Any(x => x.SettingType == DefaultAccountSettingType.PurchaseFreight))
                    {
                        _freightLine.SetDefaultAccount(Context.DefaultAccounts.First(x => x.SettingType == DefaultAccountSettingType.PurchaseFreight).AccountId);
                    }

                    _freightLine.SetupFinancialLine(
                        DateOccurred.Date,
                        IsTaxExclusive,
                        _freightLine.BusinessObject,
                        BusinessObject.ForeignCurrencyId.HasValue,
                        BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1.0m));
                }
                else
                {
                    _freightLine = BuildUIObject<IPurchaseQuoteFreightLine, UIPurchaseQuoteFreightLine>(line);
                    _freightLine.InjectParentUIQuote(this);

                    _freightLine.SetupFinancialLine(
                        DateOccurred.Date,
                        IsTaxExclusive,
                        _freightLine.BusinessObject,
                        BusinessObject.ForeignCurrencyId.HasValue,
                        BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1.0m));
                }

                _freightTaxCode = _freightTaxCode ?? _freightLine.TaxCode;
            }
        }

        /// <summary>
        /// Always the opposite of IsTaxInclusive; there is no separate stored value.
        /// </summary>
        public bool IsTaxExclusive
        {
            get { return !IsTaxInclusive; }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public bool IsTaxInclusive
        {
            // Read from the business object's Properties. A missing entry, or one that does not
            // convert to a bool, counts as tax exclusive.
            get
            {
                return BusinessObject.Properties.ContainsKey(EventPropertyKeys.IsTaxInclusiveOnScreen)
                       && BusinessObject.Properties[EventPropertyKeys.IsTaxInclusiveOnScreen].ToBoolOrDefault(false);
            }

            // Runs only when the value actually changes. After the stored property is replaced,
            // the new mode is pushed to the built lines and the freight line, a Reset notice makes
            // bound views reread every row, and the quote is marked dirty. The _lines check comes
            // first so that reading Lines here cannot build the list.
            set
            {
                if (IsTaxInclusive != value)
                {
                    var property = new PropertyObject(value);

                    if (!BusinessObject.Properties.ContainsKey(EventPropertyKeys.IsTaxInclusiveOnScreen))
                    {
                        BusinessObject.Properties.Add(EventPropertyKeys.IsTaxInclusiveOnScreen, property);
                    }
                    else
                    {
                        BusinessObject.Properties[EventPropertyKeys.IsTaxInclusiveOnScreen] = property;
                    }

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

        [EnterPurchasesCloneTag(CloneTypes.All, CloneTargets.Target1)]
        public string ForeignCurrencyCode
        {
            get { return BusinessObject.ForeignCurrencyCode; }
            set { BusinessObject.ForeignCurrencyCode = value; }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, 0)]
        public int? ForeignCurrencyId
        {
            get { return BusinessObject.ForeignCurrencyId; }
            // Whether the quote was in local currency (null id) is captured before the id is
            // overwritten, so the lines can tell which way the conversion goes: null to 5 passes
            // (true, false), 5 to 7 passes (false, false), 5 to null passes (false, true).
            set
            {
                if (BusinessObject.ForeignCurrencyId == value)
                {
                    return;
                }

                var wasLocalCurrency = BusinessObject.ForeignCurrencyId == null;
                BusinessObject.ForeignCurrencyId = value;
                OnAfterCurrencyIdChanged(wasLocalCurrency, value == null);
            }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, CloneTargets.Target2)]
        public decimal? CurrencyExchangeRate
        {
            get { return BusinessObject.CurrencyExchangeRate; }
            // Setting the same rate is a no-op; otherwise local amounts are recalculated from the
            // foreign amounts at the new rate.
            set
            {
                if (BusinessObject.CurrencyExchangeRate == value)
                {
                    return;
                }

                var oldValue = BusinessObject.CurrencyExchangeRate;
                BusinessObject.CurrencyExchangeRate = value;
                OnAfterCurrencyExchangeRate(oldValue, value);
            }
        }

        [BusinessEntityPropertyMapping("ReferenceForCard")]
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public string SupplierInvoiceIdentifier
        {
            // A null reference is shown as an empty string, but the value written is stored as
            // given.
            get { return BusinessObject.ReferenceForCard != null ? BusinessObject.ReferenceForCard : string.Empty; }
            set { BusinessObject.ReferenceForCard = value; }
        }

        /// <summary>
        /// Held only on this wrapper; it is not written to the business object.
        /// </summary>
        public string CustomerPurchaseOrderIdentifier { get; set; }

        [BusinessEntityPropertyMapping("ShippingMethodId")]
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public UIShippingMethodLookup ShippingMethod
        {
            // A lookup is built only when an id is stored. With no id the getter returns null and
            // checks again on the next read.
            get {
                if(_shippingMethod == null)
                {
                    if (BusinessObject.ShippingMethodId.HasValue)
                        _shippingMethod = BuildLookup<UIShippingMethodLookup, IShippingMethodLookup>(BusinessObject.ShippingMethodId);
                }
                return _shippingMethod;
            }
            set {
                _shippingMethod = value;
                if (value != null)
                {
                    BusinessObject.ShippingMethodId = value.Id;
                }
                else
                {
                    BusinessObject.ShippingMethodId = default(int?);
                }
            }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public string Comment
        {
            get { return BusinessObject.Comment ?? string.Empty; }
            set { BusinessObject.Comment = value; }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public DateTime? PromisedDate
        {
            get { return BusinessObject.PromisedDate; }
            set { BusinessObject.PromisedDate = value; }
        }

        /// <summary>
        /// Object-typed twin of PromisedDate for binding. The value written must be a DateTime or
        /// null, or the cast throws.
        /// </summary>
        public object PromisedDateBinding
        {
            get { return BusinessObject.PromisedDate; }
            set { BusinessObject.PromisedDate = (DateTime?)value; }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping("DocumentActionIntended")]
        public UIDocumentAction DeliveryStatus
        {
            // Translates between the business document action and its UI enum in both directions.
            get { return UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(BusinessObject.DocumentActionIntended); }
            set { BusinessObject.DocumentActionIntended = UIDocumentActionMethods.ConvertUIDocumentActionToDocumentAction(value); }
        }

        /// <summary>
        /// DebitAmount, Status, CanReverse, DateClosed and PurchaseType return fixed values for a
        /// quote, because it has no posted amounts and cannot be reversed or closed.
        /// </summary>
        public decimal DebitAmount
        {
            get
            {
                return 0m;
            }
        }

        public string Status
        {
            get
            {
                return "Quote";
            }
        }

        public bool CanReverse
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Empty when no supplier card is chosen.
        /// </summary>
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

        [MultiCurrencyAmountMapping(typeof(UIPurchaseQuoteFinancialLine), "Amount")]
        public decimal SubTotal
        {
            // Reading this builds Lines if needed. Only financial lines in the list are summed;
            // the freight amount is not added here.
            get { return Lines.OfType<UIPurchaseQuoteFinancialLine>().Sum(line => line.Amount); }
        }

        public decimal SubTotalForeign
        {
            get { return Lines.OfType<UIPurchaseQuoteFinancialLine>().Sum(line => line.AmountForeign); }
        }

        [MultiCurrencyAmountMapping(typeof(UIPurchaseQuoteFinancialLine), "EffectiveTaxAmount")]
        public decimal TaxTotal
        {
            get
            {
                // Tax is summed over the financial lines, and the freight line's tax is added when
                // a freight line exists: line taxes of 5 and 3 with freight tax 1 give 9.
                var tax = Lines.OfType<UIPurchaseQuoteFinancialLine>().Sum(y => y.TaxAmount);
                if (FreightLine != null)
                {
                    tax += FreightLine.TaxAmount;
                }

                return tax;
            }
        }

        public decimal TaxTotalForeign
        {
            get
            {
                decimal taxTotalForeign = Lines.OfType<UIPurchaseQuoteFinancialLine>().Sum(y => y.TaxAmountForeign);
                if (FreightLine != null)
                { 
                    taxTotalForeign += FreightLine.TaxAmountForeign;
                }

                return taxTotalForeign;
            }
        }        
        
        /// <summary>
        /// A stored "Layout" property always wins. Otherwise any item line selects Item; failing
        /// that, the first financial line selects Advance for a miscellaneous line or Professional
        /// for a professional line, with Professional checked last so it wins if both match;
        /// anything else is Basic.
        /// </summary>
        public LayoutType EnterPurchasesLayoutType
        {
            get
            {
                PropertyObject layoutPropertyObject;
                if (BusinessObject.Properties.TryGetValue("Layout", out layoutPropertyObject) && layoutPropertyObject != null)
                {
                    return (LayoutType)layoutPropertyObject.ToIntOrDefault(0);
                }

                var result = LayoutType.Basic;

                if (Lines.OfType<UIPurchaseQuoteItemLine>().Any())
                {
                    result = LayoutType.Item;
                }
                else
                {
                    UIPurchaseQuoteFinancialLine firstFinancialLine =
                        (UIPurchaseQuoteFinancialLine)Lines.OfType<IUIFinancialLine>().FirstOrDefault();
                    if (firstFinancialLine != null)
                    {
                        if (firstFinancialLine.BusinessObject is IPurchaseQuoteMiscellaneousLine)
                        {
                            result = LayoutType.Advance;
                        }
                        if (firstFinancialLine.BusinessObject is IPurchaseQuoteProfessionalLine)
                        {
                            result = LayoutType.Professional;
                        }
                    }
                }

                // Storing the derived layout through the setter writes the "Layout" property, so
                // later reads use the stored value instead of deriving it again.
                EnterPurchasesLayoutType = result;

                return result;
            }

            set
            {
                // Pushes the layout to the lines, writes or replaces the "Layout" property as an
                // int, and raises a "Layout" change for the UI.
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

        public IList<IUIEnterPurchasesLineBase> GetLines()
        {
            // Returns a new list, so adding to or removing from it does not change the quote.
            return Lines.OfType<IUIEnterPurchasesLineBase>().ToList();
        }

        public IUIEnterPurchasesLineBase GetFreightLine()
        {
            return FreightLine;
        }

        public DateTime? DateClosed
        {
            get
            {
                return null;
            }
        }

        public int? CardId
        {
            get { return BusinessObject.CardId; }
        }

        public string PurchaseType
        {
            get
            {
                return "Quote";
            }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public UICardLookup CardForAddress
        {
            get
            {
                return _cardForAddress;
            }

            // The address card counts as chosen on purpose only when it differs from the supplier
            // card; choosing the supplier's own card leaves the flag as it was.
            set
            {
                _cardForAddress = value;
                if (Card != null && _cardForAddress != null && Card.Id != _cardForAddress.Id)
                {
                    _isCardForAddressSet = true;
                }
            }
        }

        /// <summary>
        /// Replaces the address card and marks it as chosen when none is set or its id differs.
        /// When an address card is already set, card must not be null, because its Id is read.
        /// </summary>
        public void SetCardForAddress(UICardLookup card)
        {
            if (_cardForAddress == null || _cardForAddress.Id != card.Id)
            {
                _cardForAddress = card;
                _isCardForAddressSet = true;
            }
        }

        /// <summary>
        /// Overwrites only when no card was chosen on purpose or when the supplier itself changed.
        /// It never clears the flag.
        /// </summary>
        public void SetCardForAddress(UICardLookup card, bool cardChange)
        {
            if (!_isCardForAddressSet || cardChange)
            {
                _cardForAddress = card;
            }
        }

        public void SetAddress(string address)
        {
            Address = address;
        }

        /// <summary>
        /// Formats the address at the given index from the address card when one is set, otherwise
        /// from the supplier card's own entity. With neither card set, the address is empty.
        /// </summary>
        public void SetAddress(int index)
        {
            if (_cardForAddress != null)
            {
                Address = AddressFormatter.GetCardFullAddressByIndex(Context, _cardForAddress.Id, index);
            }
            else
            {
                Address = Card == null ? "" : ((UICard)Card.GetUIEntityFromLookup()).GetCardFullAddressByIndex(index);
            }

        }

        internal void RecalculateAllTax()
        {
            // Reading Lines builds the list if needed. The freight tax is recalculated after the
            // lines.
            if (Lines != null)
            {
                Lines.RecalculateAllTax();
                if (FreightLine != null)
                {
                    FreightLine.CalculateTaxAmount();
                }
            }
        }

        IEnumerable<IUIFinancialLine> IUIBaseGetFinancialLines.GetFinancialLines()
        {
            // Combines the line list and the freight line into one sequence of financial lines for
            // callers that treat them alike.
            return new UIPurchaseQuoteFinancialLineList(Lines, FreightLine);
        }

        UITerm IUICreditTerms.CreditTerms
        {
            get { return CreditTerms; }
        }

        string IUICreditTerms.EventId
        {
            get { return EventId; }
        }

        [MultiCurrencyAmountMapping("Amount")]
        decimal IUICreditTerms.TotalAmount
        {
            get { return Amount.Value; }
        }

        DateTime IUICreditTerms.SaleDate
        {
            get { return DateOccurred.Date; }
        }

        string IUICreditTerms.CustomerName
        {
            // A supplier card must be chosen, because CardName is read from it directly.
            get { return Card.CardName; }
        }

        DateTime IUIPurchaseTerms.DiscountDate
        {
            get { return BusinessObject.DiscountDate; }
        }

        IUIAmount IUIPurchaseTerms.DiscountAmount
        {
            // Wraps the business object's discount amount for the terms display.
            get { return BuildUIObject<IAmount, UIAmount>(BusinessObject.DiscountAmount); }
        }

        DateTime IUIPurchaseTerms.DueDate
        {
            get { return BusinessObject.DueDate; }
        }

        [MultiCurrencyAmountMapping("Amount")]
        decimal IUIPurchaseTerms.MonthFinanceCharge
        {
            get
            {
                // Late-payment charge as a percentage of the tax-inclusive total: 200 at 1.5 gives
                // 3. CreditTerms, and so Card, must be set.
                return Amount.Value * Convert.ToDecimal(CreditTerms.BusinessObject.ChargeForLatePayment / 100d);
            }
        }

        IUIFinancialLine IUIPurchaseLinkAccountHelper.FreightLine
        {
            get { return FreightLine; }
        }

        [MultiCurrencyAmountMapping(typeof(UIPurchaseQuoteFreightLine), "Amount")]
        decimal IUIPurchaseLinkAccountHelper.FreightAmount
        {
            get { return Freight; }
        }

        decimal IUIPurchaseLinkAccountHelper.PaidToday
        {
            get { return 0M; }
        }

        void IUIPurchaseLinkAccountHelper.SetFreightAccount(int? accountId)
        {
            // Ignored when the quote has no freight line.
            if (FreightLine != null)
            {
                FreightLine.SetDefaultAccount(accountId);
            }
        }

        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public UITaxCode SupplierTaxCode { get; set; }

        /// <summary>
        /// Property mappings aimed at the freight line type resolve to the freight wrapper, which
        /// may be null, so Freight, FreightForeign and FreightTaxCode bind through it.
        /// </summary>
        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            if (mapping != null && mapping.MappedType == typeof(UIPurchaseQuoteFreightLine))
            {
                return FreightLine;
            }

            return base.GetObjectByMapping(mapping);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // A currency change raises a change notice for FreightTaxCode as well, because whether
            // that code is allowed depends on the currency, as checked in
            // ExtendUIValidationResults.
            if (propertyName == ObjectDescriber.GetName(() => ForeignCurrencyId))
            {
                InvokeUIPropertyChanged(ObjectDescriber.GetName(() => FreightTaxCode));
            }
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(
            List<IUIValidationResult> results,
            string wrappedPropertyName)
        {
            // When the tax code is being validated on a foreign-currency quote, an error is added
            // against FreightTaxCode if its calculation method is not allowed for foreign
            // transactions; a missing freight code passes null to that check.
            var extendedResults = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();
            if (wrappedPropertyName == "TaxCode")
            {
                if (ForeignCurrencyId != null)
                {
                    if (TaxCodeCalculationMethod.NotAllowedForForeignTransaction(FreightTaxCode?.BusinessObject.CalculationMethod))
                    {
                        extendedResults.Add(new UIValidationResult(
                            this,
                            ObjectDescriber.GetName(() => FreightTaxCode),
                            Severity.Error,
                            UIValidationCode.TaxCodeCalculationMethodNotAllowedForForeignTransaction,
                            null,
                            UIViewType.None));
                    }
                }
            }

            return extendedResults;
        }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // A temporary freight line with this quote's context and validator supplies its rules,
            // and the rules for its Amount are converted to this quote's type so they also apply
            // to the quote's freight fields.
            var rules = new List<IUIBusinessRuleDescriptor>();
            rules.AddRange(uiRules);
            var uiQuoteFreightLine = new UIPurchaseQuoteFreightLine();
            uiQuoteFreightLine.SetContext(Context);
            uiQuoteFreightLine.SetValidator(ValidationService);
            var revisedRules = uiQuoteFreightLine.GetObjectRules();
            var newFreightAmountAbstractRules = UIRuleConversion.ConvertUIRulesToNewType(typeof(UIPurchaseQuoteFreightLine), GetType(), revisedRules, "Amount");
            rules.AddRange(newFreightAmountAbstractRules);
            return rules;
        }

        /// <summary>
        /// Skipped while cloning. Otherwise any built lines, then the freight line, convert their
        /// amounts for the move between local and foreign currency. Reading Lines here builds the
        /// list if needed.
        /// </summary>
        protected void OnAfterCurrencyIdChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
            if (IsCloning)
            {
                return;
            }

            if (Lines != null && Lines.Count > 0)
            {
                Lines.HandleCurrencyChange(wasLocalCurrency, isLocalCurrency);
            }

            if (FreightLine != null)
            {
                FreightLine.HandleCurrencyChange(wasLocalCurrency, isLocalCurrency);
            }
        }

        /// <summary>
        /// Nothing is recalculated once the rate is cleared. Otherwise the line local amounts are
        /// recalculated from the foreign amounts, and the freight line's tax is recalculated before
        /// its local amount.
        /// </summary>
        protected void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            if (Lines == null || BusinessObject.CurrencyExchangeRate == null)
            {
                return;
            }

            Lines.CalculateLocalAmountsFromForeignAmounts();
            if (FreightLine != null)
            {
                FreightLine.CalculateTaxAmount();
                FreightLine.CalculateLocalAmountFromForeignAmount();
            }
        }

        protected override void OnBusinessObjectChanged()
        {
            // Because of the early return below, the credit terms wrapper is re-pointed only when
            // lines or freight were built. The cached card, category and shipping lookups are not
            // reset by this method.
            base.OnBusinessObjectChanged();
            // If neither the lines nor the freight wrapper were built, there is nothing to rebind.
            // Otherwise the existing UI objects are pointed at the new business objects, and the
            // quote is marked dirty.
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
                _freightLine.InjectBusinessObject(BusinessObject.Lines.SingleOrDefault(l => l is IPurchaseQuoteFreightLine));
            }

            if (_creditTerm != null)
            {
                _creditTerm.InjectBusinessObject(BusinessObject.CreditTerms);
            }

            IsDirty = true;
        }

        /// <summary>
        /// Null for a local-currency quote and zero for a foreign one, since a quote has no
        /// balance.
        /// </summary>
        public decimal? BalanceDueForeign
        {
            get
            {
                if (ForeignCurrencyId == null)
                {
                    return null;
                }

                return 0M;
            }
        }
    }
}
