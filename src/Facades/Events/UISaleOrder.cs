/*
 * Wraps a sale order business object for the sales entry screen and exposes its header fields,
 * lines, freight, tax and currency values as bindable properties. Most properties read and write
 * straight through to BusinessObject. Lookups, the credit term, the line list and the freight line
 * are built on first read and cached in fields. The built line list and freight line are given
 * this order as their parent and are kept in step with its date, tax-inclusive flag and currency,
 * so changing those header values pushes the change out to each built line. Totals such as
 * SubTotal, TaxTotal, Amount and BalanceDue are recomputed from the lines on each read, and the
 * Proxy properties pick the foreign or local figure by whether a foreign currency id is set.
 * OnBusinessObjectChanged re-points the cached line wrappers at the new object rather than
 * rebuilding them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Attachments;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.CreditTerms;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// Several interface members share names with public members here, so the IUICreditTerms and
    /// IUISaleTerms members further down are implemented explicitly and mostly forward to the
    /// public properties.
    /// </summary>
    public class UISaleOrder : UIEntity<ISaleOrder>, IUIEnterSales, IUISalesRegister, IUICardAdressHelper, IUIBaseGetFinancialLines, IUISaleTerms, IUICreditTerms, IUIForeignCurrencyTransaction
    {
        /// <summary>
        /// Cached wrapper of the order's credit terms, built on the first read of CreditTerms and
        /// released in Cleanup.
        /// </summary>
        private UITerm _creditTerm;
        private string _localizedTaxLabel;
        private UICategoryLookup _category;
        private string _defaultMemo;
        private UICardLookup _card;
        /// <summary>
        /// Full card wrapper cached by CardEntity; the Card setter clears it so the next read
        /// builds it for the new card id.
        /// </summary>
        private UICard _cardEntity;
        private UISaleOrderLineList _lines; //Need to build this UIObject ourselves as it needs to hold a reference to the parent
        private UITaxCode _freightTaxCode; //This is stored off even if freight line is removed so that it can be retrieved to the user if they add the line back in.
        private UISaleOrderFreightLine _freightLine;
        private UICardLookup _salesPerson;
        private UIReferralSourceLookup _referralSource;
        private UIShippingMethodLookup _shippingMethod;
        /// <summary>
        /// Set once CardForAddress is given a card whose id differs from Card's; while true,
        /// choosing a new Card no longer overwrites _cardForAddress. Nothing in this class sets it
        /// back to false.
        /// </summary>
        private bool _isCardForAddressSet;
        /// <summary>
        /// Card whose addresses SetAddress(int) reads from; it follows Card until
        /// _isCardForAddressSet is set.
        /// </summary>
        private UICardLookup _cardForAddress;
        /// <summary>
        /// Cached selling details; CustomerSellingDetails refetches it when its Id no longer
        /// matches the current Card's Id.
        /// </summary>
        private ICustomerSellingDetailsLookup _customerSellingDetails;
        
        public UISaleOrder(ISaleOrder saleOrder)
            : base(saleOrder)
        {
        }

        /// <summary>
        /// Only wrappers that were actually built are released, the line list and the credit term,
        /// before the base cleanup runs; lookups and the freight line wrapper are not cleaned here.
        /// </summary>
        public override void Cleanup()
        {
            if (_lines != null)
                _lines.Cleanup();

            if (_creditTerm != null)
                _creditTerm.Cleanup();

            base.Cleanup();
        }

        /// <summary>
        /// Acts only when the line list has already been built. It injects the new object's Lines
        /// into the existing wrappers and, if a freight wrapper exists, the new object's freight
        /// line, which requires exactly one freight line there because Single throws otherwise.
        /// </summary>
        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            if (_lines == null)
                return;

            Lines.InjectBusinessObjectList(BusinessObject.Lines);
            if (_freightLine != null)
                _freightLine.InjectBusinessObject(BusinessObject.Lines.OfType<ISaleOrderFreightLine>().Single());
        }

        /// <summary>
        /// The foreign-currency check runs only when the property being validated is TaxCode; for
        /// any other property the base results pass through unchanged.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var uiValidationResults = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();
            if (wrappedPropertyName != "TaxCode")
                return uiValidationResults;

            // An error is added when the order has a foreign currency and
            // NotAllowedForForeignTransaction rejects the freight tax code's calculation method;
            // with no freight line FreightTaxCode is null, so the method receives null.
            if (ForeignCurrencyId.HasValue && TaxCodeCalculationMethod.NotAllowedForForeignTransaction(FreightTaxCode?.BusinessObject.CalculationMethod))
            {
                // The error is reported against FreightTaxCode rather than TaxCode, so it is tied
                // to the freight tax field.
                uiValidationResults.Add(new UIValidationResult(this,
                    ObjectDescriber.GetName(() => FreightTaxCode),
                    Severity.Error,
                    UIValidationCode.TaxCodeForeignCurrencyInvalid));
            }

            return uiValidationResults;
        }

        #region Properties

        /// <summary>
        /// A null or empty stored id reads back as the localized auto-increment text, so the field
        /// never shows blank.
        /// </summary>
        [BusinessEntityPropertyMapping("EventId"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public string EventId
        {
            get
            {
                if (string.IsNullOrEmpty(BusinessObject.EventId))
                    return Languages.Enum_Transactions_AutoIncrement;
                else
                    return BusinessObject.EventId;
            }
            set
            {
                // The auto-increment text is compared ignoring case under the current culture, so
                // any casing the user types still clears the stored id.
                if (string.IsNullOrEmpty(value) ||
                    string.Equals(Languages.Enum_Transactions_AutoIncrement, value, StringComparison.CurrentCultureIgnoreCase))
                    BusinessObject.EventId = null; //when the view says auto increment we want null to go through to the database.
                else
                {
                    // Example: typing 42 stores 00000042 through the d8 format; 0, -5 or abc fail
                    // the positive number test and are stored exactly as typed; a number larger
                    // than int.MaxValue fails TryParse and is also stored as typed.
                    int temp;
                    if (int.TryParse(value, out temp) && temp > 0) //If it is a valid id and it is positive pad it with zeros.
                        BusinessObject.EventId = temp.ToString("d8");
                    else //Else just pass in what the user typed.
                        BusinessObject.EventId = value;
                }
            }
        }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UITerm CreditTerms
        {
            // Built from BusinessObject.CreditTerms on first read and cached; the setter below
            // copies into that same business object, so the cached wrapper stays pointed at it.
            get { return _creditTerm ?? (_creditTerm = BuildUIObject<ITerm, UITerm>(BusinessObject.CreditTerms)); }
            set
            {
                // A null assignment is ignored and the current terms stay in place.
                if (value == null)
                    return;
                // Copies the five term values one by one onto the existing CreditTerms object
                // instead of replacing it; the incoming UITerm itself is not kept.
                BusinessObject.CreditTerms.PaymentType = value.BusinessObject.PaymentType;
                BusinessObject.CreditTerms.ChargeForLatePayment = value.BusinessObject.ChargeForLatePayment;
                BusinessObject.CreditTerms.DiscountForEarlyPayment = value.BusinessObject.DiscountForEarlyPayment;
                BusinessObject.CreditTerms.NumberOfDaysForBalanceDue = value.BusinessObject.NumberOfDaysForBalanceDue;
                BusinessObject.CreditTerms.NumberOfDaysForDiscount = value.BusinessObject.NumberOfDaysForDiscount;
            }
        }

        /// <summary>
        /// Orders are never reversible from this model.
        /// </summary>
        public bool CanReverse { get { return false; } }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public string LocalizedTaxLabel
        {
            get { return _localizedTaxLabel; }
            // Held only in this model, not in BusinessObject, and raises a change notification
            // under its own name; TaxDrillDownText lists it in DependsOn.
            set { _localizedTaxLabel = value; OnPropertyChanged(ObjectDescriber.GetName(() => LocalizedTaxLabel)); }
        }

        [DependsOn("CurrencyExchangeRate", "ForeignCurrencyCode")]
        public string DisplayRateString => ModelUtils.GetFormatedDisplayRate(this, Context.CompanySettings.LocalCurrencyFormat.CurrencyCode);

        [DependsOn(nameof(LocalizedTaxLabel), nameof(ForeignCurrencyCode))]
        public string TaxDrillDownText => ModelUtils.GetForeignizedLabel(LocalizedTaxLabel, ForeignCurrencyCode, ":");

        [DependsOn(nameof(ForeignCurrencyCode))]
        public string PaidTodayLabelText
        {
            get
            {
                // A new order is labelled Paid Today and a saved one Applied to Date, and
                // GetForeignizedLabel then adds the foreign currency code and colon.
                var label = IsNew ? "Paid Today" : "Applied to Date";
                return ModelUtils.GetForeignizedLabel(label, ForeignCurrencyCode, ":");
            }
        }

        [DependsOn(nameof(ForeignCurrencyCode))]
        public string ServiceAmountCaption => IsForeignCurrency ? ModelUtils.GetForeignizedLabel("Amount", LocalCurrencyCode, string.Empty) : "Amount";

        [DependsOn(nameof(ForeignCurrencyCode))]
        public string ServiceAmountForeignCaption => ModelUtils.GetForeignizedLabel("Amount", ForeignCurrencyCode, string.Empty);

        [DependsOn(nameof(ForeignCurrencyCode))]
        public string ItemPriceColumnCaption => IsForeignCurrency ? ModelUtils.GetForeignizedLabel("Price", LocalCurrencyCode, string.Empty) : "Price";

        [DependsOn(nameof(ForeignCurrencyCode))]
        public string ItemPriceForeignColumnCaption => ModelUtils.GetForeignizedLabel("Price", ForeignCurrencyCode, string.Empty);

        [DependsOn(nameof(ForeignCurrencyCode))]
        public string ItemTotalColumnCaption => IsForeignCurrency ? ModelUtils.GetForeignizedLabel("Total", LocalCurrencyCode, string.Empty) : "Total";

        [DependsOn(nameof(ForeignCurrencyCode))]
        public string ItemTotalForeignColumnCaption => ModelUtils.GetForeignizedLabel("Total", ForeignCurrencyCode, string.Empty);

        [MultiCurrencyAmountMapping("Amount")]
        public virtual decimal BalanceDue
        {
            // A foreign order derives the local balance from the foreign one: BalanceDueForeign
            // 100 at CurrencyExchangeRate 0.5 gives 100 / 0.5 = 200 before RoundLocalCurrency, and
            // a missing rate counts as 1. A local order subtracts PaidToDate from Amount.Value,
            // which already includes TaxTotal.
            get { return IsForeignCurrency ? (BalanceDueForeign.GetValueOrDefault() / (CurrencyExchangeRate ?? 1)).RoundLocalCurrency() : Amount.Value - PaidToDate; }
        }

        public virtual decimal? BalanceDueForeign
        {
            get
            {
                // Only a foreign order has a foreign balance: AmountForeign 115 less
                // PaidToDateForeign 15 gives 100. A local order returns null, and BalanceDueProxy
                // then uses BalanceDue instead.
                if (IsForeignCurrency)
                {
                    var amount = AmountForeign;
                    var paidToDate = PaidToDateForeign;
                    return amount - paidToDate;
                }

                return null;
            }
        }

        public decimal? BalanceDueProxy => IsForeignCurrency ? BalanceDueForeign : BalanceDue;

        protected string LocalCurrencyCode
        {
            get { return Context.CompanySettings.LocalCurrencyFormat.CurrencyCode; }
        }

        [BusinessEntityPropertyMapping("DateOccurred"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public DateTime DateOccurred
        {
            get { return BusinessObject.DateOccurred; }
            set
            {
                // The full date and time goes to the order, but only the Date part goes to each
                // built financial line and the freight line; lines not yet wrapped get the date
                // when Lines or FreightLine builds them.
                BusinessObject.DateOccurred = value;
                if (_lines != null)
                {
                    _lines.OfType<UISaleOrderFinancialLine>().ForEach(y =>
                    {
                        y.DateOccurred = value.Date;
                    });
                }
                if (_freightLine != null)
                    _freightLine.DateOccurred = value.Date;
            }
        }

        [BusinessEntityPropertyMapping("CategoryId"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UICategoryLookup Category
        {
            // A null CategoryId is passed to BuildLookup unchanged on first read; the result is
            // cached until the setter replaces it.
            get { return _category ?? (_category = BuildLookup<UICategoryLookup, ICategoryLookup>(BusinessObject.CategoryId)); }
            set
            {
                _category = value;

                if (value != null)
                    BusinessObject.CategoryId = value.Id;
                else
                    BusinessObject.CategoryId = null;
            }
        }

        [BusinessEntityPropertyMapping("Memo"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public string Memo
        {
            get { return BusinessObject.Memo; }
            set
            {
                // Stored trimmed, so a memo of only spaces becomes an empty string and null stays
                // null.
                BusinessObject.Memo = value?.Trim();
            }
        }

        public string DefaultMemo
        {
            get { return _defaultMemo; }
            set
            {
                // Memo is set first and then read back, so DefaultMemo holds the trimmed stored
                // value rather than the value passed in.
                Memo = value;
                _defaultMemo = Memo;
            }
        }

        [BusinessEntityPropertyMapping("CardId"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UICardLookup Card
        {
            get { return _card ?? (_card = BuildLookup<UICardLookup, ICardLookup>(BusinessObject.CardId)); }
            // Reassigning the same lookup instance does nothing. A different card clears the
            // cached CardEntity and, unless a separate address card was chosen, also becomes the
            // address card; setting null clears CardId but leaves _cardForAddress as it was.
            set
            {
                if (_card != value)
                {
                    _card = value;
                    _cardEntity = null;

                    if (value != null)
                    {
                        BusinessObject.CardId = value.Id;
                        if (!_isCardForAddressSet)
                            _cardForAddress = value;
                    }
                    else
                        BusinessObject.CardId = null;
                }
            }
        }

        public UICard CardEntity
        {
            get
            {
                // Built lazily from CardId and cached; with no card id it stays null and the build
                // is tried again on each read.
                if (_cardEntity == null)
                {
                    if (BusinessObject.CardId.HasValue)
                    {
                        _cardEntity = BuildUIObject<IIntCardService, ICard, UICard>(BusinessObject.CardId);
                    }
                }
                return _cardEntity;
            }
        }

        public IUIAmount Amount
        {
            get
            {
                // A new wrapper is built on each read, then projected to its value plus TaxTotal,
                // so the result is the stored amount plus all line and freight tax: stored 100
                // with 15 tax gives 115.
                var result = BuildUIObject<IAmount, UIAmount>(BusinessObject.Amount);
                return result.GetProjectedAmount(result.Value + TaxTotal);
            }
        }
        /// <summary>
        /// The same sum in foreign currency; a null stored foreign amount counts as zero, so the
        /// value is never null even though the type allows it.
        /// </summary>
        public decimal? AmountForeign => BusinessObject.AmountForeign.GetValueOrDefault() + TaxTotalForeign;

        public decimal? AmountProxy => IsForeignCurrency ? AmountForeign : Amount.Value;

        [MultiCurrencyAmountMapping("Amount")]
        [DependsOn(nameof(AmountForeign), nameof(CurrencyExchangeRate))]
        public string AmountString
        {
            get
            {
                if(Context == null)
                {
                    return string.Empty;
                }

                // Converts the foreign total to local for display, rounding to two places away
                // from zero: 101.25 foreign at rate 0.5 gives 202.50, shown as = 202.50 followed
                // by the local currency code. A null rate counts as 1.
                var converted = Math.Round(AmountForeign.GetValueOrDefault() / CurrencyExchangeRate.GetValueOrDefault(1), 2, MidpointRounding.AwayFromZero);
                return $"= {converted:N2} {Context.CompanySettings.LocalCurrencyFormat.CurrencyCode}";
            }
        }

        /// <summary>
        /// Save is enabled only once something has marked the order dirty.
        /// </summary>
        public override bool CanPerformSave { get { return IsDirty; } }

        /// <summary>
        /// While true, OnAfterCurrencyIdChanged skips converting line amounts, so currency fields
        /// can be copied in without the lines being converted.
        /// </summary>
        public bool IsCloning { get; set; }

        public UISaleOrderLineList Lines
        {
            get
            {
                // The line list is built once; building it also reorders the business lines and
                // sets up each wrapper, and later reads return that same list.
                if (_lines == null)
                {
                    // SingleOrDefault allows at most one freight line; with more than one it
                    // throws.
                    var freightLine = BusinessObject.Lines.OfType<ISaleOrderFreightLine>().SingleOrDefault();
                    if (freightLine != null)
                    {
                        //This is a bit of a hack to mutate the lines that the service gave us.
                        if (BusinessObject.Lines.Last() != freightLine)
                        {
                            // Removing and re-adding moves the freight line to the end of the
                            // business lines, after every other line, before the wrapper list is
                            // built from them.
                            BusinessObject.Lines.Remove(freightLine);
                            BusinessObject.Lines.Add(freightLine);
                        }
                    }

                    _lines = BuildUIObject<ISaleOrderLineBase, UISaleOrderLineList>(BusinessObject.Lines);
                    // The list gets this order as its parent before any of the line setup below
                    // runs.
                    _lines.InjectParentUIOrder(this);

                    //This is needed otherwise any calls to Lines.UpdateLastBalance before any of the lines are touched will cause a null reference exception
                    //as it does a cast of the business object to the financial line. It is also needed here to setup the financial accounts property.
                    _lines.OfType<UISaleOrderFinancialLine>().Where(x => x is UISaleOrderFinancialLine)
                        .ForEach(x => x.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, x.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate ?? 1));

                    //This is also here as it needs to do setup on the lines as well
                    _lines.OfType<UISaleOrderItemLine>().Where(x => x is UISaleOrderItemLine).ForEach(x => x.SetupItemLine());
                    // Time billing lines get their own setup call, in the same way as item lines.
                    _lines.OfType<UISaleOrderTimeBillingLine>().Where(x => x is UISaleOrderTimeBillingLine).ForEach(x => x.SetupTimeBillingLine());

                    // Because _lines is already assigned, when EnterSalesLayoutType's getter reads
                    // Lines to infer the layout it gets this list back instead of building
                    // another.
                    _lines.LayoutType = EnterSalesLayoutType;
                    // The handler is attached last, so none of the setup above reaches it.
                    _lines.ListChanged += _lines_ListChanged;
                }
                return _lines;
            }
        }

        /// <summary>
        /// New financial lines get the same parent, date part and tax-exclusive flag that Lines
        /// gives existing lines. A new sub total line only marks the order dirty, any deletion
        /// marks it dirty, and other change types are ignored.
        /// </summary>
        private void _lines_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                //We want to inject the correct things into the new line
                {
                    var nli = _lines[e.NewIndex] as UISaleOrderFinancialLine;
                    if (nli != null)
                    {
                        nli.InjectParentUIOrder(this);
                        nli.DateOccurred = DateOccurred.Date;
                        nli.IsTaxExclusive = IsTaxExclusive;
                    }
                    //It does not see that we have added a sub total line so do it now
                    else if (_lines[e.NewIndex] is UISaleOrderSubTotalLine)
                        IsDirty = true;
                }
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                IsDirty = true;
            }
        }

        [DependsOn(nameof(ForeignCurrencyId))]
        public bool IsForeignCurrency => ForeignCurrencyId.HasValue;

        [DependsOn(nameof(ForeignCurrencyId))]
        public bool HideForForeignTransaction => !ForeignCurrencyId.HasValue;

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so currency selection shows when multi-currency is on
        /// and a card is chosen, or for any saved order that already has a foreign currency.
        /// </summary>
        [DependsOn(nameof(Card))]
        public bool ShowCurrencySelection => Context.CompanyPreferences.UseMultiCurrency2 && BusinessObject.CardId != null || !IsNew && IsForeignCurrency;

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping(typeof(UISaleOrderFreightLine), "Amount", true)]
        [MultiCurrencyAmountMapping("Amount")]
        public decimal Freight
        {
            get
            {
                // With no freight line, reads return zero and writes are dropped.
                if (FreightLine != null)
                    return FreightLine.Amount;
                return decimal.Zero;
            }
            set
            {
                if (FreightLine != null)
                {
                    // Each write also reapplies _freightTaxCode to the line, overwriting whatever
                    // tax code the line held at that moment.
                    FreightLine.Amount = value;
                    FreightLine.TaxCode = _freightTaxCode;
                }
            }
        }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping(typeof(UISaleOrderFreightLine), "AmountForeign", true)]
        [MultiCurrencyAmountMapping(typeof(UISaleOrderFreightLine), "AmountForeign")]
        public decimal FreightForeign
        {
            get
            {
                if (FreightLine != null)
                    return FreightLine.AmountForeign;
                return decimal.Zero;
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

        public decimal FreightProxy
        {
            // Routes to the foreign or local freight amount by IsForeignCurrency, so one bound
            // field serves both cases.
            get => IsForeignCurrency ? FreightForeign : Freight;
            set
            {
                if (IsForeignCurrency)
                    FreightForeign = value;
                else
                    Freight = value;
            }
        }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping(typeof(UISaleOrderFreightLine), "TaxCode", true)]
        public UITaxCode FreightTaxCode
        {
            get
            {
                if (FreightLine != null)
                    return FreightLine.TaxCode;
                return null;
            }
            set
            {
                // The tax code is remembered even when there is no freight line, so
                // MakeFreightLine keeps it in preference to the new line's own code and the
                // Freight setters apply it.
                _freightTaxCode = value;
                if (FreightLine != null)
                    FreightLine.TaxCode = value;
            }
        }

        public UISaleOrderFreightLine FreightLine
        {
            get
            {
                // Built lazily from the business lines and cached; with no freight line this
                // returns null and the search repeats on each read. A remembered _freightTaxCode
                // takes priority over the line's own tax code.
                if (_freightLine == null)
                {
                    var found = BusinessObject.Lines.SingleOrDefault(x => x is ISaleOrderFreightLine);

                    if (found != null)
                    {
                        _freightLine = BuildUIObject<ISaleOrderFreightLine, UISaleOrderFreightLine>(found as ISaleOrderFreightLine);
                        _freightLine.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, found as ISaleOrderFinancialLine, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate ?? 1);
                        _freightLine.InjectParentUIOrder(this);
                        _freightTaxCode = _freightTaxCode ?? _freightLine.TaxCode;
                    }
                }
                return _freightLine;
            }
        }

        public void RemoveFreightLine()
        {
            // Removes the freight business line if there is one and drops both the wrapper and the
            // remembered tax code, so FreightLine returns null until one is added back; the Lines
            // wrapper list is not changed here.
            if (BusinessObject.Lines.SingleOrDefault(a => a is ISaleOrderFreightLine) is ISaleOrderFreightLine found)
                BusinessObject.Lines.Remove(found);

            _freightLine = null;
            _freightTaxCode = null;
        }

        public void MakeFreightLine(ISaleOrderFreightLine newFreightLine)
        {
            // Does nothing when a freight wrapper already exists. Otherwise it wraps an existing
            // freight business line, or adds the given line, or a new one from the sale order
            // service when null, to the business lines. Both paths attach this order and set up
            // date, tax mode and currency the same way.
            if (_freightLine == null)
            {
                var found = BusinessObject.Lines.OfType<ISaleOrderFreightLine>().SingleOrDefault();
                if (found == null)
                {
                    if (newFreightLine == null)
                        newFreightLine = Context.CreateService<ISaleOrderService>(false).GetNewFreightLine();

                    _freightLine = BuildUIObject<ISaleOrderFreightLine, UISaleOrderFreightLine>(newFreightLine);
                    BusinessObject.Lines.Add(_freightLine.BusinessObject);
                    _freightLine.InjectParentUIOrder(this);
                    // Only a newly added line gets the sales default freight account; First throws
                    // if no default account has that setting type.
                    _freightLine.SetDefaultAccount(Context.DefaultAccounts.First(x => x.SettingType == DefaultAccountSettingType.SalesDefaultFreightAccount).AccountId);
                    _freightLine.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, _freightLine.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate ?? 1);
                }
                else
                {
                    _freightLine = BuildUIObject<ISaleOrderFreightLine, UISaleOrderFreightLine>(found);
                    _freightLine.InjectParentUIOrder(this);
                    _freightLine.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, _freightLine.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate ?? 1);
                }
                _freightTaxCode = _freightTaxCode ?? _freightLine.TaxCode;
            }
        }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public string Address
        {
            get { return BusinessObject.Address; }
            set { BusinessObject.Address = value; }
        }

        //We are storing the PO number in the a different database field.
        [BusinessEntityPropertyMapping("ReferenceForCard"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public string CustomerPurchaseOrderIdentifier
        {
            // Reads as an empty string rather than null.
            get { return BusinessObject.ReferenceForCard ?? string.Empty; }
            set { BusinessObject.ReferenceForCard = value; }
        }

        [BusinessEntityPropertyMapping("SalesPersonId"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UICardLookup SalesPerson
        {
            get
            {
                // Built only when a sales person id is set; otherwise null is returned and the
                // check repeats on each read.
                if (_salesPerson == null)
                {
                    if (BusinessObject.SalesPersonId.HasValue)
                        _salesPerson = BuildLookup<UICardLookup, ICardLookup>(BusinessObject.SalesPersonId);
                }
                return _salesPerson;
            }
            set
            {
                _salesPerson = value;
                if (value != null)
                    BusinessObject.SalesPersonId = value.Id;
                else
                    BusinessObject.SalesPersonId = null;
            }
        }

        [BusinessEntityPropertyMapping("ReferralSourceId"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UIReferralSourceLookup ReferralSource
        {
            get
            {
                // Same lazy pattern as SalesPerson: built only when a referral source id is set.
                if (_referralSource == null)
                {
                    if (BusinessObject.ReferralSourceId.HasValue)
                        _referralSource = BuildLookup<UIReferralSourceLookup, IReferralSourceLookup>(BusinessObject.ReferralSourceId);
                }
                return _referralSource;
            }
            set
            {
                _referralSource = value;
                if (value != null)
                    BusinessObject.ReferralSourceId = value.Id;
                else
                    BusinessObject.ReferralSourceId = null;
            }
        }

        [EnterSalesCloneTag(CloneTypes.All, 0)]
        public int? ForeignCurrencyId
        {
            get { return BusinessObject.ForeignCurrencyId; }
            set
            {
                // Setting the same id returns early, so line amounts are converted only on a real
                // change.
                if (BusinessObject.ForeignCurrencyId == value)
                    return;

                // Captures whether the order was local before and will be local after: null to 3
                // passes wasLocalCurrency true and isLocalCurrency false; 3 to 5 passes false and
                // false.
                var wasLocalCurrency = !BusinessObject.ForeignCurrencyId.HasValue;
                BusinessObject.ForeignCurrencyId = value;
                OnAfterCurrencyIdChanged(wasLocalCurrency, !value.HasValue);
            }
        }

        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.Target1)]
        public string ForeignCurrencyCode
        {
            get { return BusinessObject.ForeignCurrencyCode; }
            set { BusinessObject.ForeignCurrencyCode = value; }
        }
        
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.Target2)]
        public decimal? CurrencyExchangeRate
        {
            get { return BusinessObject.CurrencyExchangeRate; }
            set
            {
                if (BusinessObject.CurrencyExchangeRate == value)
                    return;

                // The old rate is read before the write so OnAfterCurrencyExchangeRate gets both;
                // an equal value returned early above.
                var old = BusinessObject.CurrencyExchangeRate;
                BusinessObject.CurrencyExchangeRate = value;
                OnAfterCurrencyExchangeRate(old, value);
            }
        }

        /// <summary>
        /// Builds a new list on each call, so adding to or removing from it does not change Lines.
        /// </summary>
        public IList<IUIEnterSalesLineBase> GetLines() => Lines.OfType<IUIEnterSalesLineBase>().ToList();

        public IUIEnterSalesLineBase GetFreightLine() => FreightLine;

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public bool IsTaxInclusive
        {
            get
            {
                // The flag lives in the business object's Properties under IsTaxInclusiveOnScreen;
                // a missing entry is added as false on first read, so this getter can change the
                // business object.
                if (BusinessObject.Properties.ContainsKey(EventPropertyKeys.IsTaxInclusiveOnScreen))
                    return BusinessObject.Properties[EventPropertyKeys.IsTaxInclusiveOnScreen].ToBoolOrDefault();

                BusinessObject.Properties.Add(EventPropertyKeys.IsTaxInclusiveOnScreen, new PropertyObject(false));
                return false;
            }
            set
            {
                if (IsTaxInclusive != value)
                {
                    // A new PropertyObject replaces or adds the stored flag, then the tax mode is
                    // pushed to the built lines and freight line.
                    var pTaxInclusive = new PropertyObject(value);
                    if (!BusinessObject.Properties.ContainsKey(EventPropertyKeys.IsTaxInclusiveOnScreen))
                        BusinessObject.Properties.Add(EventPropertyKeys.IsTaxInclusiveOnScreen, pTaxInclusive);
                    else
                        BusinessObject.Properties[EventPropertyKeys.IsTaxInclusiveOnScreen] = pTaxInclusive;
                    
                    // Only wrappers already built are updated; unbuilt lines get the flag when
                    // Lines or FreightLine sets them up.
                    _lines?.SetIsTaxExclusive(!value);
                    
                    if (_freightLine != null) 
                        _freightLine.IsTaxExclusive = !value;
                    
                    // A Reset notification tells listeners the whole list changed, not a single
                    // row.
                    if (_lines != null)
                        Lines.InvokeListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                    
                    IsDirty = true;
                }
            }
        }

        public bool IsTaxExclusive
        {
            get { return !IsTaxInclusive; }
        }

        /// <summary>
        /// A foreign order's local subtotal comes from the foreign sum rather than the local line
        /// amounts: 150 foreign at rate 1.5 gives 100 before RoundLocalCurrency.
        /// </summary>
        [MultiCurrencyAmountMapping("Amount")]
        public decimal SubTotal => IsForeignCurrency ? (SubTotalForeign / (CurrencyExchangeRate ?? 1)).RoundLocalCurrency() : Lines.OfType<UISaleOrderFinancialLine>().Sum(line => line.Amount);

        public decimal SubTotalForeign => Lines.OfType<UISaleOrderFinancialLine>().Sum(line => line.AmountForeign);

        public decimal SubTotalProxy => IsForeignCurrency ? SubTotalForeign : SubTotal;

        [MultiCurrencyAmountMapping("Amount")]
        public decimal TaxTotal
        {
            get
            {
                // Sums the tax of the financial lines in Lines, then adds the freight line's tax
                // when a freight line exists.
                var value = Lines.OfType<UISaleOrderFinancialLine>().Sum(y => y.TaxAmount);
                if (FreightLine != null)
                    value += FreightLine.TaxAmount;
                return value;
            }
        }

        [MultiCurrencyAmountMapping("AmountForeign")]
        public decimal TaxTotalForeign
        {
            get
            {
                var value = Lines.OfType<UISaleOrderFinancialLine>().Sum(y => y.TaxAmountForeign);
                if (FreightLine != null)
                    value += FreightLine.TaxAmountForeign;
                return value;
            }
        }

        public decimal TaxTotalProxy => IsForeignCurrency ? TaxTotalForeign : TaxTotal;
        
        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public LayoutType EnterSalesLayoutType
        {
            get
            {
                PropertyObject layoutProperty;
                // A stored Layout entry wins. Otherwise the layout is inferred from the lines: any
                // time billing line, then any item line, then the kind of the first financial
                // line, with Service when there is none.
                if(BusinessObject.Properties.TryGetValue("Layout", out layoutProperty) && layoutProperty != null)
                {
                    return (LayoutType) layoutProperty.ToIntOrDefault();
                }

                if (Lines.OfType<UISaleOrderTimeBillingLine>().Any()) return LayoutType.TimeBilling;
                if (Lines.OfType<UISaleOrderItemLine>().Any()) return LayoutType.Item;

                var firstLine = (UISaleOrderFinancialLine)Lines.OfType<IUIFinancialLine>().FirstOrDefault();
                if (firstLine == null) return LayoutType.Service;
                if (firstLine.BusinessObject is ISaleOrderMiscellaneousLine) return LayoutType.Miscellaneous;
                return (firstLine.BusinessObject) is ISaleOrderProfessionalLine ? LayoutType.Professional : LayoutType.Service;
            }
            set
            {
                // Reading Lines here builds the list if needed; the value is then stored as an int
                // in Properties so later reads return it instead of inferring it.
                Lines.LayoutType = value;

                if (BusinessObject.Properties.ContainsKey("Layout"))
                    BusinessObject.Properties["Layout"] = new PropertyObject((int) value);
                else
                    BusinessObject.Properties.Add("Layout", new PropertyObject((int) value));
            }
        }

        protected virtual void OnAfterCurrencyIdChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
            // Skipped while cloning; otherwise the lines, when there are any, and the freight line
            // each convert between local and foreign.
            if (IsCloning)
                return;

            if (Lines != null && Lines.Count != 0)
                Lines.HandleCurrencyChange(wasLocalCurrency, isLocalCurrency);

            if (FreightLine != null)
                FreightLine.HandleCurrencyChange(wasLocalCurrency, isLocalCurrency);
        }

        protected virtual void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            // Nothing is recalculated when the rate is cleared to null.
            if (Lines == null || BusinessObject.CurrencyExchangeRate == null)
                return;

            //User has changed the exchange rate so we must recalculate the local amounts based on the new rate.
            Lines.CalculateLocalAmountsFromForeignAmounts();

            if (FreightLine != null)
            {
                //Need to recalulate any tax amoumt for the freight line.
                FreightLine.CalculateTaxAmount();
                // The freight line's tax is recalculated first, then its local amount is derived
                // from the foreign amount at the new rate.
                FreightLine.CalculateLocalAmountFromForeignAmount();
            }
        }

        #endregion

        #region Shared Properties 

        [BusinessEntityPropertyMapping("ShippingMethodId"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UIShippingMethodLookup ShippingMethod
        {
            get
            {
                if (_shippingMethod == null)
                {
                    if (BusinessObject.ShippingMethodId != null)
                        _shippingMethod = BuildLookup<UIShippingMethodLookup, IShippingMethodLookup>(BusinessObject.ShippingMethodId);
                }
                return _shippingMethod;
            }
            set
            {
                _shippingMethod = value;
                if (value != null)
                    BusinessObject.ShippingMethodId = value.Id;
                else
                    BusinessObject.ShippingMethodId = null;
            }
        }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public string Comment
        {
            get { return BusinessObject.Comment ?? string.Empty; }
            set { BusinessObject.Comment = value; }
        }
        #endregion

        #region Sale Order Only Properties

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public DateTime? PromisedDate
        {
            get { return BusinessObject.PromisedDate; }
            set { BusinessObject.PromisedDate = value; }
        }

        //This is being added to stop the UI from having a Nullable DateTime which is cannot handle.
        public object PromisedDateBinding
        {
            // Exposes the nullable date as object; the setter casts back, so any value other than
            // a DateTime or null throws InvalidCastException.
            get { return BusinessObject.PromisedDate; }
            set { BusinessObject.PromisedDate = (DateTime?)value; }
        }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue), BusinessEntityPropertyMapping("DocumentActionIntended")]
        public UIDocumentAction DeliveryStatus
        {
            get { return UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(BusinessObject.DocumentActionIntended); }
            set { BusinessObject.DocumentActionIntended = value.ConvertUIDocumentActionToDocumentAction(); }
        }

        #endregion

        #region Received and Quote Only Properies 

        /// <summary>
        /// Fixed values for an order: no credit amount, no foreign credit and a constant status.
        /// </summary>
        public decimal CreditAmount => 0;

        public decimal? CreditAmountForeign => null;

        public string Status => "Order";

        /// <summary>
        /// A new mutable amount wrapper is built on each read; PaidToDate reads its Value.
        /// </summary>
        public IUIMutableAmount PaidToDateMutable => BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.PaidToDate);

        [MultiCurrencyAmountMapping("PaidToDateMutable")]
        public decimal PaidToDate => PaidToDateMutable.Value;

        public decimal PaidToDateForeign => BusinessObject.PaidToDateForeign;

        public decimal PaidToDateProxy => IsForeignCurrency ? PaidToDateForeign : PaidToDate;

        /// <summary>
        /// Empty when no card is chosen, while the explicit IUICreditTerms.CustomerName reads
        /// Card.CardName directly.
        /// </summary>
        public string CustomerName => Card != null ? Card.CardName : string.Empty;

        #endregion

        #region Header Label View Builder

        [DependsOn(nameof(ForeignCurrencyCode))]
        public string SubtotalLabel => ModelUtils.GetForeignizedLabel("Subtotal", ForeignCurrencyCode, ":");

        [DependsOn(nameof(ForeignCurrencyCode))]
        public string BalanceDueLabel => ModelUtils.GetForeignizedLabel("Balance Due", ForeignCurrencyCode, ":");

        [DependsOn(nameof(ForeignCurrencyCode))]
        public string FreightLabel => ModelUtils.GetForeignizedLabel("Freight", ForeignCurrencyCode, ":"); 
        
        [DependsOn(nameof(ForeignCurrencyCode))]
        public string TotalAmountLabel => ModelUtils.GetForeignizedLabel("Total Amount", ForeignCurrencyCode, ":");

        /// <summary>
        /// Fixed values: an order has no close date and is never historical.
        /// </summary>
        public DateTime? DateClosed => null;

        public int? CardId => BusinessObject.CardId;

        public string SaleType => "Order";

        public bool IsHistorical => false;

        public bool HasAttachedDocuments { get; set; }

        #endregion
        #region IUICardHelper

        /// <summary>
        /// Card for Address cannot be strongly bound in UI, because when you select different address 
        /// it can change card. We Keep a copy of card in the model 
        /// - to make modification to the address.
        /// </summary>
        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UICardLookup CardForAddress
        {
            get { return _cardForAddress; }
            set
            {
                // The address card is stored as given; the flag is raised only when both cards
                // exist and their ids differ, and setting it back to the same card does not lower
                // it.
                _cardForAddress = value;

                if (Card != null && _cardForAddress != null && Card.Id != _cardForAddress.Id)
                {
                    _isCardForAddressSet = true;
                }
            }
        }

        public void SetCardForAddress(UICardLookup card)
        {
            // Replaces the address card only when none is held or the id differs;
            // _isCardForAddressSet is left untouched.
            if (_cardForAddress == null || _cardForAddress.Id != card.Id)
                _cardForAddress = card;
        }

        public void SetCardForAddress(UICardLookup card, bool cardChange)
        {
            // Ignored while a separate address card is set, unless cardChange is true.
            if (_isCardForAddressSet && !cardChange)
                return;

            _cardForAddress = card;
        }

        public void SetAddress(string address)
        {
            Address = address;
        }

        public void SetAddress(int index)
        {
            // With an address card, AddressFormatter builds the address at index from that card
            // id; otherwise it comes from the Card's entity, or is empty when there is no card.
            if (_cardForAddress != null)
                Address = AddressFormatter.GetCardFullAddressByIndex(Context, _cardForAddress.Id, index);
            else Address = (Card == null) ? "" : ((UICard)Card.GetUIEntityFromLookup()).GetCardFullAddressByIndex(index);
        }

        #endregion

        public ICustomerSellingDetailsLookup CustomerSellingDetails
        {
            get
            {
                // Refetched whenever the cached details belong to another card; a failed lookup
                // throws LookupSyncSituationError rather than returning null.
                if (_customerSellingDetails == null || _customerSellingDetails.Id != Card.Id)
                {
                    if (!Context.TryGetLookupObjectWithRefresh(Card.Id, out _customerSellingDetails))
                        throw new HuxleyUIException(UIExceptionCode.LookupSyncSituationError);
                }

                return _customerSellingDetails;
            }
        }

        internal void RecalculateAllTax()
        {
            // Reading Lines builds it if needed; the freight line's tax is recalculated after the
            // line list's tax.
            if (Lines != null)
            {
                Lines.RecalculateAllTax();
                if (FreightLine != null)
                    FreightLine.CalculateTaxAmount();
            }
        }

        public IEnumerable<IUIFinancialLine> GetFinancialLines()
        {
            // Returns a new combined view of the lines and the freight line, which may be null.
            return new UISaleOrderFinancialLineList(Lines, FreightLine);
        }

        #region IUICreditTerms

        ///<summary>
        ///Explicit implementation to avoid each UIQuote, UIInvoice and UISaleOrder having its own implementation of this. This wouldn't be required if we used a common interface for all sales.
        ///</summary>
        UITerm IUICreditTerms.CreditTerms
        {
            get { return CreditTerms; }
        }

        ///<summary>
        ///Explicit implementation to avoid each UIQuote, UIInvoice and UISaleOrder having its own implementation of this. This wouldn't be required if we used a common interface for all sales.
        ///</summary>
        string IUICreditTerms.EventId
        {
            get { return EventId; }
        }

        ///<summary> 
        ///Explicit implementation to avoid each UIQuote, UIInvoice and UISaleOrder having its own implementation of this. This wouldn't be required if we used a common interface for all sales.
        ///</summary>
        [MultiCurrencyAmountMapping("Amount")]
        decimal IUICreditTerms.TotalAmount
        {
            get
            {
                return Amount.Value;
            }
        }

        /// <summary>
        /// Always the local Amount.Value, even for a foreign order, unlike the other Proxy
        /// properties.
        /// </summary>
        public decimal TotalAmountProxy => Amount.Value;

        DateTime IUICreditTerms.SaleDate
        {
            get { return DateOccurred.Date; }
        }

        string IUICreditTerms.CustomerName
        {
            get { return Card.CardName; }
        }

        #endregion

        #region IUISaleTerms

        DateTime IUISaleTerms.DiscountDate
        {
            get { return BusinessObject.DiscountDate; }
        }

        IUIAmount IUISaleTerms.DiscountAmount
        {
            get { return BuildUIObject<IAmount, UIAmount>(BusinessObject.DiscountAmount); }
        }

        DateTime IUISaleTerms.DueDate
        {
            get { return BusinessObject.DueDate; }
        }

        decimal IUISaleTerms.MonthFinanceCharge
        {
            // The late payment charge is a percentage of BalanceDue: 2 percent on a balance of 500
            // gives 500 * 0.02 = 10. The percentage is divided as a double and converted back to
            // decimal.
            get { return BalanceDue * Convert.ToDecimal(CreditTerms.BusinessObject.ChargeForLatePayment / 100d); }
        }

        #endregion

        #region IUITaxCodeSelection

        /// <summary>
        /// Held only in this model and not written to BusinessObject.
        /// </summary>
        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UITaxCode CustomerTaxCode { get; set; }

        #endregion

        #region IUIEntity Implementation

        /// <summary>
        /// Returns the cached _freightLine field directly, not FreightLine, so it is null until
        /// FreightLine or MakeFreightLine has built the wrapper.
        /// </summary>
        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            //The mapping to the freight line is coming back null so simply return the freight line here if the mapping is a freight line.
            if (mapping != null && mapping.MappedType == typeof(UISaleOrderFreightLine))
                return _freightLine;

            // All other mappings go to the base lookup.
            return base.GetObjectByMapping(mapping);
        }
        #endregion
    }
}
