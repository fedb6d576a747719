/*
 * Presents a sale quote (ISaleQuote) to the enter-sales screen. Most properties read and write
 * straight through to BusinessObject, while lookups, credit terms, the line list and the freight
 * line are built on first read and cached in fields. Changes to the date, the tax-inclusive flag,
 * the currency and the exchange rate are pushed into whichever line facades already exist, and
 * totals are summed from the financial lines plus the separately held freight line. Freight line
 * rules and a freight tax-code check are added to this entity's own validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;
using VALNEVIK.Huxley.API.Services.Events;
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
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.CreditTerms;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Extensions;
using VALNEVIK.Huxley.Utilities.Reflection;
using static VALNEVIK.Huxley.UI.Model.Facades.Base.ModelUtils;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public partial class UISaleQuote : UIEntity<ISaleQuote>, IUISaleLinkAccountHelper, IUIEnterSales, IUISalesRegister, IUICardAdressHelper, IUIBaseGetFinancialLines, IUISaleTerms, IUICreditTerms, IUIForeignCurrencyTransaction
    {
        /// <summary>
        /// Held only in this facade, not in BusinessObject; the setter raises a change so that
        /// TaxDrillDownText, which depends on it, refreshes.
        /// </summary>
        private string _localizedTaxLabel;
        private UITerm _creditTerm;
        private UICategoryLookup _category;
        /// <summary>
        /// Stays null until Lines is first read; several members test this field rather than the
        /// property so they don't force the list to be built.
        /// </summary>
        private UISaleQuoteLineList _lines;
        /// <summary>
        /// Once true, a later Card change no longer overwrites _cardForAddress; nothing in this
        /// class sets it back to false.
        /// </summary>
        private bool _isCardForAddressSet;
        private UICardLookup _cardForAddress;
        /// <summary>
        /// Cached per customer; CustomerSellingDetails fetches it again whenever its Id no longer
        /// matches Card.Id.
        /// </summary>
        private ICustomerSellingDetailsLookup _customerSellingDetails;

        #region constructors

        public UISaleQuote(ISaleQuote saleQuote) : base(saleQuote)
        {
        }

        #endregion

        /// <summary>
        /// Only the line list and credit term that were actually built are cleaned up; the fields
        /// are tested instead of the lazy properties so cleanup never builds them.
        /// </summary>
        public override void Cleanup()
        {
            if (_lines != null)
            {
                _lines.Cleanup();
            }
            if (_creditTerm != null)
            {
                _creditTerm.Cleanup();
            }
            base.Cleanup();
        }

        #region Business Object

        /// <summary>
        /// When the wrapped quote is replaced, an existing line list and freight facade are
        /// re-pointed at the new object's lines rather than rebuilt. If Lines was never read,
        /// nothing is injected and the list is built from the new object on first read. With a
        /// freight facade present, the new object must hold exactly one freight line, because
        /// Single() throws otherwise.
        /// </summary>
        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            if (_lines == null)
            {
                return;
            }
            Lines.InjectBusinessObjectList(BusinessObject.Lines);
            if (_freightLine != null)
            {
                _freightLine.InjectBusinessObject(BusinessObject.Lines.OfType<ISaleQuoteFreightLine>().Single());
            }
            IsDirty = true;
        }

        ISaleQuoteTemplateService SaleQuoteTemplateService
        {
            // Asks Context for the service on every read; nothing is cached here.
            get { return Context.CreateService<ISaleQuoteTemplateService>(); }
        }

        #endregion
        #region EventID

        /// <summary>
        /// Shows the localized auto-increment text when no id is stored. The setter stores null for
        /// an empty value or that text, compared case-insensitively in the current culture. A
        /// positive integer is padded to eight digits, e.g. "42" becomes "00000042". Anything else,
        /// such as "0", "-5", "AB12" or a number too large for int, is stored exactly as typed.
        /// </summary>
        [BusinessEntityPropertyMapping("EventId")]
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public string EventId
        {
            get
            {
                return string.IsNullOrEmpty(this.BusinessObject.EventId) ? Languages.Enum_Transactions_AutoIncrement : this.BusinessObject.EventId;
            }
            set
            {
                if (string.IsNullOrEmpty(value) || string.Equals(Languages.Enum_Transactions_AutoIncrement, value, StringComparison.CurrentCultureIgnoreCase))
                {
                    this.BusinessObject.EventId = null;
                    return;
                }

                int eventIdNumber;
                if (int.TryParse(value, out eventIdNumber) && eventIdNumber > 0)
                {
                    this.BusinessObject.EventId = eventIdNumber.ToString("d8");
                    return;
                }

                this.BusinessObject.EventId = value;
            }
        }
        #endregion

        #region Address
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public string Address
        {
            get { return BusinessObject.Address; }
            set { BusinessObject.Address = value; }
        }
        #endregion Address

        protected string LocalCurrencyCode
        {
            // Currency code of the company's local currency format, used by the captions below.
            get { return Context.CompanySettings.LocalCurrencyFormat.CurrencyCode; }
        }

        #region LocalizedTaxLabel
        
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public string LocalizedTaxLabel
        {
            get { return _localizedTaxLabel; }
            set
            {
                _localizedTaxLabel = value;
                OnPropertyChanged(ObjectDescriber.GetName(() => LocalizedTaxLabel));
            }

        }

        [DependsOn("CurrencyExchangeRate", "ForeignCurrencyCode")]
        public string DisplayRateString
        {
            // Recomputed against the local currency code whenever the rate or the foreign code
            // changes, as the DependsOn attribute lists.
            get { return this.GetFormatedDisplayRate(Context.CompanySettings.LocalCurrencyFormat.CurrencyCode); }
        }

        [DependsOn("LocalizedTaxLabel", "ForeignCurrencyCode")]
        public string TaxDrillDownText
        {
            // Combines the tax label with the foreign currency code and a trailing colon.
            get { return GetForeignizedLabel(LocalizedTaxLabel, ForeignCurrencyCode, ":"); }
        }

        [DependsOn("ForeignCurrencyCode")]
        public string ServiceAmountCaption
        {
            // The local-amount caption carries the local code only while the quote uses a foreign
            // currency and is plain "Amount" otherwise. Its foreign counterpart below always
            // carries the foreign code. The Price and Total captions follow the same pattern.
            get { return IsForeignCurrency ? GetForeignizedLabel("Amount", LocalCurrencyCode, String.Empty) : "Amount"; }
        }

        [DependsOn("ForeignCurrencyCode")]
        public string ServiceAmountForeignCaption
        {
            get { return GetForeignizedLabel("Amount", ForeignCurrencyCode, String.Empty); }
        }

        [DependsOn("ForeignCurrencyCode")]
        public string ItemPriceColumnCaption
        {
            get { return IsForeignCurrency ? GetForeignizedLabel("Price", LocalCurrencyCode, String.Empty) : "Price"; }
        }

        [DependsOn("ForeignCurrencyCode")]
        public string ItemPriceForeignColumnCaption
        {
            get { return GetForeignizedLabel("Price", ForeignCurrencyCode, String.Empty); }
        }

        [DependsOn("ForeignCurrencyCode")]
        public string ItemTotalColumnCaption
        {
            get { return IsForeignCurrency ? GetForeignizedLabel("Total", LocalCurrencyCode, String.Empty) : "Total"; }
        }

        [DependsOn("ForeignCurrencyCode")]
        public string ItemTotalForeignColumnCaption
        {
            get { return GetForeignizedLabel("Total", ForeignCurrencyCode, String.Empty); }
        }

        [DependsOn("ForeignCurrencyCode")]
        public string SubtotalLabel
        {
            // The summary labels carry the foreign currency code and end with a colon.
            get { return GetForeignizedLabel("Subtotal", ForeignCurrencyCode, ":"); }
        }

        [DependsOn("ForeignCurrencyCode")]
        public string BalanceDueLabel
        {
            get { return GetForeignizedLabel("Balance Due", ForeignCurrencyCode, ":"); }
        }

        [DependsOn("ForeignCurrencyCode")]
        public string FreightLabel
        {
            get { return GetForeignizedLabel("Freight", ForeignCurrencyCode, ":"); }
        }

        [DependsOn("ForeignCurrencyCode")]
        public string TotalAmountLabel
        {
            get { return GetForeignizedLabel("Total Amount", ForeignCurrencyCode, ":"); }
        }

        public decimal BalanceDue
        {
            // A quote has nothing outstanding, so both balances are fixed at zero; the proxy only
            // chooses between the foreign and local one.
            get { return 0M; }
        }
        public decimal? BalanceDueForeign
        {
            get { return 0M; }
        }
        public decimal? BalanceDueProxy
        {
            get { return IsForeignCurrency ? BalanceDueForeign : BalanceDue; }
        }
        #endregion LocalizedTaxLabel

        #region DateOccured
        [BusinessEntityPropertyMapping("DateOccurred")]
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public DateTime DateOccurred
        {
            get { return BusinessObject.DateOccurred; }
            set
            {
                // The setter passes only the date part, with the time dropped, to every financial
                // line already built and to the freight line. Lines built later get the date from
                // the Lines getter instead.
                BusinessObject.DateOccurred = value;
                if (_lines != null)
                {
                    _lines.OfType<UISaleQuoteFinancialLine>().ForEach(y => y.DateOccurred = value.Date);
                }
                if (_freightLine != null)
                {
                    _freightLine.DateOccurred = value.Date;
                }
            }
        }
        #endregion

        #region CategoryLookup
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public UITerm CreditTerms
        {
            // The getter caches a UITerm built from the quote's terms. The setter neither replaces
            // that cache nor the term object: it copies five fields onto the existing
            // BusinessObject.CreditTerms, and a null value is ignored.
            get { return _creditTerm ?? (_creditTerm = BuildUIObject<ITerm, UITerm>(BusinessObject.CreditTerms)); }
            set
            {
                if (value != null)
                {
                    var businessObject = BusinessObject.CreditTerms;
                    businessObject.PaymentType = value.BusinessObject.PaymentType;
                    businessObject.ChargeForLatePayment = value.BusinessObject.ChargeForLatePayment;
                    businessObject.DiscountForEarlyPayment = value.BusinessObject.DiscountForEarlyPayment;
                    businessObject.NumberOfDaysForBalanceDue = value.BusinessObject.NumberOfDaysForBalanceDue;
                    businessObject.NumberOfDaysForDiscount = value.BusinessObject.NumberOfDaysForDiscount;
                }
            }
        }

        //Category 
        [BusinessEntityPropertyMapping("CategoryId")]
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public UICategoryLookup Category
        {
            get
            {
                // The lookup is built once from CategoryId; the setter stores the lookup and
                // mirrors its Id, and null clears the id.
                return _category ?? (_category = BuildLookup<UICategoryLookup, ICategoryLookup>(BusinessObject.CategoryId));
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
                    BusinessObject.CategoryId = null;
                }
            }
        }


        [BusinessEntityPropertyMapping("Memo")]
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public string Memo
        {
            get { return BusinessObject.Memo; }
            // Trims surrounding whitespace on set, while null stays null.
            set { BusinessObject.Memo = value?.Trim(); }
        }

        private string _defaultMemo;

        public string DefaultMemo
        {
            get { return _defaultMemo; }
            // Assigns through Memo first and then reads it back, so DefaultMemo holds the trimmed
            // text, e.g. " Thanks " becomes "Thanks".
            set
            {
                Memo = value;
                _defaultMemo = Memo;
            }
        }

        #endregion

        #region Card Information

        /// <summary>
        /// The full card entity; it is cleared whenever Card changes so that CardEntity loads the
        /// entity for the new card.
        /// </summary>
        protected UICard _cardEntity;

        private UICardLookup _card;
        [BusinessEntityPropertyMapping("CardId")]
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public UICardLookup Card
        {
            // Assigning the same reference returns early. Otherwise the setter stores the lookup,
            // clears the cached entity and mirrors the id. A non-null card also becomes the
            // address card unless one was chosen explicitly through CardForAddress.
            get { return _card ?? (_card = BuildLookup<UICardLookup, ICardLookup>(this.BusinessObject.CardId)); }
            set
            {
                if (_card == value)
                {
                    return;
                }
                _card = value;
                _cardEntity = null;
                BusinessObject.CardId = value == null ? null : (int?)value.Id;
                if (value == null || _isCardForAddressSet)
                {
                    return;
                }
                _cardForAddress = value;
            }
        }

        public UICard CardEntity
        {
            get
            {
                // Loaded from the lookup on demand; the "as" cast leaves null when the entity is
                // not a UICard.
                if (_cardEntity == null && Card != null)
                {
                    _cardEntity = Card.GetUIEntityFromLookup() as UICard;
                }
                return _cardEntity;
            }
        }

        #endregion Card Information

        #region Amount

        [BusinessEntityPropertyMapping("Amount")]
        public IUIAmount Amount
        {
            get
            {
                // The value is built afresh on every read rather than cached, and the tax total of
                // the lines and freight is added on top. For example, a stored 100 with a tax
                // total of 10 reads as 110.
                var uiAmount = BuildUIObject<IAmount, UISummaryAmount>(BusinessObject.Amount);
                uiAmount.Value += TaxTotal;
                return uiAmount;
            }
        }

        public decimal? AmountProxy
        {
            get { return IsForeignCurrency ? AmountForeign : Amount.Value; }
        }

        [MultiCurrencyAmountMapping("Amount")]
        [DependsOn("AmountForeign", "CurrencyExchangeRate")]
        public string AmountString
        {
            // Converts the foreign total back to local currency for display. A missing rate counts
            // as 1 and a missing foreign amount as 0. The result is rounded to two places, away
            // from zero, e.g. a foreign total of 115 at rate 0.5 gives "= 230.00" followed by the
            // local code.
            get
            {
                if (Context == null)
                {
                    return string.Empty;
                }

                return string.Format("= {0:N2} {1}",
                                     Math.Round(AmountForeign.GetValueOrDefault() / CurrencyExchangeRate.GetValueOrDefault(1), 2, MidpointRounding.AwayFromZero),
                                     Context.CompanySettings.LocalCurrencyFormat.CurrencyCode);
            }
        }

        public decimal? AmountForeign
        {
            // A missing stored foreign amount counts as 0, so this adds the foreign tax total and
            // never returns null.
            get { return BusinessObject.AmountForeign.GetValueOrDefault() + TaxTotalForeign; }
        }
        #endregion Amount

        #region Foreign Currency

        #region Public Properties

        [DependsOn("ForeignCurrencyId")]
        public bool IsForeignCurrency
        {
            // Any stored foreign currency id means the quote is in foreign currency.
            get { return BusinessObject.ForeignCurrencyId.HasValue; }
        }

        [DependsOn("ForeignCurrencyId")]
        public bool HideForForeignTransaction
        {
            get { return !ForeignCurrencyId.HasValue; }
        }

        [DependsOn("Card")]
        public bool ShowCurrencySelection
        {
            get
            {
                // Offered when multi-currency is switched on and a card is chosen, or when a saved
                // quote is already in foreign currency.
                if ((Context.CompanyPreferences.UseMultiCurrency2 && BusinessObject.CardId.HasValue) || (!IsNew && IsForeignCurrency))
                {
                    return true;
                }

                return false;
            }
        }

        #endregion
        /// <summary>
        /// While true, OnAfterCurrencyIdChanged returns early, so a currency change does not
        /// convert the lines.
        /// </summary>
        public bool IsCloning { get; set; }
        #endregion Foreign Currency

        /// <summary>
        /// Saving is offered only once something has marked the quote dirty.
        /// </summary>
        public override bool CanPerformSave { get { return IsDirty; } }

        #region Lines

        public UISaleQuoteLineList Lines
        {
            // Built on the first read. A freight line found in the business list is moved to the
            // end first, so that it comes last when the list is wrapped. Each financial line then
            // receives the quote's date, tax mode, foreign flag and rate, with 1 when no rate is
            // set, and item and time-billing lines run their own setup. The ListChanged handler is
            // attached only after this setup. SingleOrDefault throws when more than one freight
            // line exists.
            get
            {
                if (this._lines == null)
                {
                    var freightLineUIFacade = BusinessObject.Lines.OfType<ISaleQuoteFreightLine>().SingleOrDefault();
                    if (freightLineUIFacade != null && BusinessObject.Lines.Last() != freightLineUIFacade)
                    {
                        // Move Freight to be the last line
                        BusinessObject.Lines.Remove(freightLineUIFacade);
                        BusinessObject.Lines.Add(freightLineUIFacade);
                    }

                    this._lines = BuildUIObject<ISaleQuoteLineBase, UISaleQuoteLineList>(BusinessObject.Lines);
                    this._lines.InjectParentUIQuote(this);

                    this._lines.OfType<UISaleQuoteFinancialLine>().ForEach(
                        x =>
                            {
                                x.SetupFinancialLine(this.DateOccurred.Date, this.IsTaxExclusive, x.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate ?? 1M);
                            });

                    this._lines.OfType<UISaleQuoteItemLine>().ForEach(
                        x => x.SetupItemLine());
                    
                    this._lines.OfType<UISaleQuoteTimeBillingLine>().ForEach(
                        x => x.SetupTimeBillingLine());
                    // By this point _lines is assigned, so the Lines reads inside
                    // EnterSalesLayoutType return this list instead of building it again.
                    this._lines.LayoutType = EnterSalesLayoutType;
                    this._lines.ListChanged += this._lines_ListChanged;
                }
                return this._lines;
            }
        }

        /// <summary>
        /// A newly added financial line is tied to this quote and receives its date and tax mode,
        /// but this alone does not mark the quote dirty. Adding a subtotal line or deleting any
        /// line does mark it dirty, and other change types are ignored.
        /// </summary>
        void _lines_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                var newLine = this._lines[e.NewIndex] as UISaleQuoteFinancialLine;
                if (newLine != null)
                {
                    newLine.InjectParentUIQuote(this);
                    newLine.DateOccurred = this.DateOccurred.Date;
                    newLine.IsTaxExclusive = this.IsTaxExclusive;
                }
                else if (this._lines[e.NewIndex] is UISaleQuoteSubTotalLine)
                {
                    IsDirty = true;
                }
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                IsDirty = true;
            }
        }
        #endregion

        #region Freight

        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        [BusinessEntityPropertyMapping(typeof(UISaleQuoteFreightLine), "Amount", true)]
        [MultiCurrencyAmountMapping(typeof(UISaleQuoteFreightLine), "Amount")]
        public decimal Freight
        {
            // Reading FreightLine wraps an existing freight line on first use. Without a freight
            // line the amount reads as 0 and assignments are dropped. Each assignment also
            // reapplies the remembered freight tax code to the line.
            get { return FreightLine != null ? FreightLine.Amount : 0M; }
            set
            {
                if (FreightLine == null)
                {
                    return;
                }
                FreightLine.Amount = value;
                FreightLine.TaxCode = this._freightTaxCode;
            }
        }
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        [BusinessEntityPropertyMapping(typeof(UISaleQuoteFreightLine), "AmountForeign", true)]
        [MultiCurrencyAmountMapping(typeof(UISaleQuoteFreightLine), "AmountForeign")]
        public decimal FreightForeign
        {
            get { return FreightLine != null ? FreightLine.AmountForeign : 0M; }
            set
            {
                if (FreightLine == null) return;
                FreightLine.AmountForeign = value;
                FreightLine.TaxCode = this._freightTaxCode;
            }
        }

        public decimal FreightProxy
        {
            // Routes reads and writes to the foreign or the local freight amount, depending on
            // IsForeignCurrency.
            get { return IsForeignCurrency ? FreightForeign : Freight; }
            set
            {
                if (IsForeignCurrency)
                {
                    FreightForeign = value;
                }
                else
                {
                    Freight = value;
                }
            }
        }

        [BusinessEntityPropertyMapping(typeof(UISaleQuoteFreightLine), "TaxCode", true)]
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public UITaxCode FreightTaxCode
        {
            get { return FreightLine != null ? FreightLine.TaxCode : null; }
            // The code is remembered even when no freight line exists yet, so that MakeFreightLine
            // and the Freight setters can apply it later.
            set
            {
                this._freightTaxCode = value;
                if (FreightLine != null)
                {
                    FreightLine.TaxCode = value;
                }
            }
        }

        /// <summary>
        /// The freight tax code kept apart from the line itself; it survives until
        /// RemoveFreightLine clears it.
        /// </summary>
        private UITaxCode _freightTaxCode;
        /// <summary>
        /// Only stored and returned through CustomerTaxCode; nothing else in this class reads it.
        /// </summary>
        private UITaxCode _customerTaxCode;
        private UISaleQuoteFreightLine _freightLine;

        public UISaleQuoteFreightLine FreightLine
        {
            get
            {
                // Only wraps a freight line that already exists in the business list and never
                // creates one; it returns null when there is none and throws if there are several.
                if (this._freightLine == null)
                {
                    var freightLine = BusinessObject.Lines.SingleOrDefault(x => x is ISaleQuoteFreightLine);
                    if (freightLine != null)
                    {
                        this._freightLine = BuildUIObject<ISaleQuoteFreightLine, UISaleQuoteFreightLine>(freightLine as ISaleQuoteFreightLine);
                        this._freightLine.SetupFinancialLine(this.DateOccurred.Date, this.IsTaxExclusive, freightLine as ISaleQuoteFinancialLine, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate ?? 1M);
                        this._freightLine.InjectParentUIQuote(this);
                        // The first read of an existing freight line seeds the remembered tax code
                        // from that line, unless a code was already set.
                        this._freightTaxCode = this._freightTaxCode ?? this._freightLine.TaxCode;
                    }
                }
                return this._freightLine;
            }
        }

        /// <summary>
        /// Removes the freight line from the business list and forgets both the facade and the
        /// remembered tax code. The next freight line therefore starts with its own tax code.
        /// </summary>
        public void RemoveFreightLine()
        {
            var freightLine =
                BusinessObject.Lines.SingleOrDefault(
                    a => a is ISaleQuoteFreightLine) as ISaleQuoteFreightLine;
            if (freightLine != null)
                BusinessObject.Lines.Remove(freightLine);
            this._freightLine = null;
            this._freightTaxCode = null;
        }

        /// <summary>
        /// Does nothing once a freight facade exists. If the business list already holds a freight
        /// line, that line is wrapped and the argument is ignored. Otherwise the given line is
        /// used, or the service supplies a new one when the argument is null. A new line is added
        /// to the business list, tied to this quote and given the default account whose setting
        /// type is PurchasesFreightExpenseAccount, with First() throwing when no such setting
        /// exists. It is then set up with the quote's date, tax mode and currency.
        /// </summary>
        public void MakeFreightLine(ISaleQuoteFreightLine newFreightLine)
        {
            if (this._freightLine == null)
            {
                var freightLine = BusinessObject.Lines.OfType<ISaleQuoteFreightLine>().SingleOrDefault();
                if (freightLine == null)
                {
                    if (newFreightLine == null)
                    {
                        newFreightLine = Context.CreateService<IIntSaleQuoteService>().GetNewFreightLine();
                    }
                    this._freightLine = this.BuildUIObject<ISaleQuoteFreightLine, UISaleQuoteFreightLine>(newFreightLine);
                    BusinessObject.Lines.Add(this._freightLine.BusinessObject);
                    this._freightLine.InjectParentUIQuote(this);
                    this._freightLine.SetDefaultAccount(this.Context.DefaultAccounts.First(a => a.SettingType == DefaultAccountSettingType.PurchasesFreightExpenseAccount).AccountId);
                    this._freightLine.SetupFinancialLine(this.DateOccurred.Date, this.IsTaxExclusive, this._freightLine.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate ?? 1m);                    
                }
                else
                {
                    this._freightLine = this.BuildUIObject<ISaleQuoteFreightLine, UISaleQuoteFreightLine>(freightLine);
                    this._freightLine.InjectParentUIQuote(this);
                    this._freightLine.SetupFinancialLine(this.DateOccurred.Date, this.IsTaxExclusive, this._freightLine.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate ?? 1m);
                }
                // Seeds the remembered code from the line only when no code was set beforehand.
                this._freightTaxCode = this._freightTaxCode ?? this._freightLine.TaxCode;
            }
        }

        #endregion

        #region Tax Exclusive

        public bool IsTaxExclusive
        {
            get { return !IsTaxInclusive; }
        }

        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public bool IsTaxInclusive
        {
            // Stored in the quote's property bag rather than as a field; a missing key reads as
            // false, so quotes are tax-exclusive by default.
            get { return BusinessObject.Properties.ContainsKey(EventPropertyKeys.IsTaxInclusiveOnScreen) && BusinessObject.Properties[EventPropertyKeys.IsTaxInclusiveOnScreen].ToBoolOrDefault(); }
            set
            {
                // Setting the current value again does nothing. Otherwise the flag is added or
                // replaced in the bag and the exclusive flag is pushed to the lines and the
                // freight line that already exist. A Reset notification then makes bound views
                // redraw every line, and the quote is marked dirty.
                if (IsTaxInclusive != value)
                {
                    var newValue = new PropertyObject(value);
                    if (!BusinessObject.Properties.ContainsKey(EventPropertyKeys.IsTaxInclusiveOnScreen))
                    {
                        BusinessObject.Properties.Add(EventPropertyKeys.IsTaxInclusiveOnScreen, newValue);
                    }
                    else
                    {
                        BusinessObject.Properties[EventPropertyKeys.IsTaxInclusiveOnScreen] = newValue;
                    }
                    if (this._lines != null)
                    {
                        this._lines.SetIsTaxExclusive(!value);
                    }
                    if (this._freightLine != null)
                    {
                        this._freightLine.IsTaxExclusive = !value;
                    }
                    if (this._lines != null)
                    {
                        Lines.InvokeListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                    }
                    IsDirty = true;
                }
            }
        }
        #endregion Tax Exclusive

        #region EditTemplate

        /// <summary>
        /// Indicate whether the sale entity is in edit template mode
        /// </summary>
        public bool IsInEditTemplateMode { get; set; }

        #endregion

        #region ForeignCurrency

        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.Target1)]
        public int? ForeignCurrencyId
        {
            get { return BusinessObject.ForeignCurrencyId; }
            set
            {
                // An unchanged value returns early. The old local or foreign state is captured
                // before the store, so the lines can be told both sides, e.g. going from null to 5
                // passes wasLocal true and isLocal false. The UI change is raised last.
                if (BusinessObject.ForeignCurrencyId == value)
                {
                    return;
                }
                var wasLocalCurrency = !BusinessObject.ForeignCurrencyId.HasValue;

                BusinessObject.ForeignCurrencyId = value;

                OnAfterCurrencyIdChanged(wasLocalCurrency, !value.HasValue);
                InvokeUIPropertyChanged("ForeignCurrencyId");
            }
        }

        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.Target2)]
        public string ForeignCurrencyCode
        {
            get { return BusinessObject.ForeignCurrencyCode; }
            // Stored and announced without touching the lines; only the id and the rate trigger
            // recalculation.
            set
            {
                BusinessObject.ForeignCurrencyCode = value;
                InvokeUIPropertyChanged("ForeignCurrencyCode");
            }
        }

        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.Target3)]
        public decimal? CurrencyExchangeRate
        {
            get { return BusinessObject.CurrencyExchangeRate; }
            set
            {
                // An unchanged rate returns early; otherwise the old and new rates are passed on
                // after the store and before the UI change is raised.
                if (BusinessObject.CurrencyExchangeRate == value)
                {
                    return;
                }

                var previousRate = BusinessObject.CurrencyExchangeRate;

                BusinessObject.CurrencyExchangeRate = value;

                OnAfterCurrencyExchangeRate(previousRate, value);
                InvokeUIPropertyChanged("CurrencyExchangeRate");
            }
        }

        /// <summary>
        /// Reading Lines and FreightLine here builds them if needed, so the conversion reaches the
        /// lines even when they were never displayed. The freight line is handled separately from
        /// the list.
        /// </summary>
        protected void OnAfterCurrencyIdChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
            if (this.IsCloning) { return; }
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
        /// Runs only while a rate is set. The local amounts of the lines are derived again from
        /// their foreign amounts. For freight, the tax is recalculated before its local amount.
        /// </summary>
        protected void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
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
        #endregion ForeignCurrency

        #region SaleProperties

        
        [BusinessEntityPropertyMapping("ReferenceForCard")]
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public string CustomerPurchaseOrderIdentifier
        {
            get
            {
                // Stored as ReferenceForCard; null reads as an empty string.
                return BusinessObject.ReferenceForCard ?? string.Empty;
            }

            set
            {
                 BusinessObject.ReferenceForCard = value;
            }
        }
        
        [BusinessEntityPropertyMapping("SalesPersonId")]
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public UICardLookup SalesPerson
        {
            get
            {
                // A lookup is built only when an id is set. With no id, null is returned without
                // caching, so the check repeats on each read. ReferralSource and ShippingMethod
                // below follow the same pattern.
                if (this._salesPerson == null)
                {
                    if (this.BusinessObject.SalesPersonId.HasValue)
                    {
                        this._salesPerson = BuildLookup<UICardLookup, ICardLookup>(this.BusinessObject.SalesPersonId);
                    }
                }
                return this._salesPerson;
            }
            set
            {
                // Stores the lookup and mirrors its Id, and null clears the id.
                this._salesPerson = value;
                if (value != null)
                {
                    this.BusinessObject.SalesPersonId = value.Id;
                }
                else
                {
                    this.BusinessObject.SalesPersonId = null;
                }
            }
        }

        private UICardLookup _salesPerson;
        private UIReferralSourceLookup _referralSource;

        [BusinessEntityPropertyMapping("ReferralSourceId")]
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public UIReferralSourceLookup ReferralSource
        {
            get
            {
                if (_referralSource == null)
                {
                    if (BusinessObject.ReferralSourceId.HasValue)
                    {
                        _referralSource = BuildLookup<UIReferralSourceLookup, IReferralSourceLookup>(this.BusinessObject.ReferralSourceId);
                    }
                }
                return _referralSource;
            }
            set
            {
                _referralSource = value;
               
                if (value != null)
                {
                    BusinessObject.ReferralSourceId = value.Id;
                    
                }
                else
                {
                    BusinessObject.ReferralSourceId = null;
                }
            }
        }
        private UIShippingMethodLookup _shippingMethod;

        [BusinessEntityPropertyMapping("ShippingMethodId")]
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public UIShippingMethodLookup ShippingMethod
        {
            get
            {
                if (_shippingMethod == null)
                {
                    if (BusinessObject.ShippingMethodId.HasValue)
                    {
                        _shippingMethod = BuildLookup<UIShippingMethodLookup, IShippingMethodLookup>(this.BusinessObject.ShippingMethodId);
                    }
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
       
        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public string Comment
        {
            // Null reads as an empty string.
            get { return this.BusinessObject.Comment ?? string.Empty; }
            set { this.BusinessObject.Comment = value; }
        }

        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public DateTime? PromisedDate
        {
            get
            {
                return this.BusinessObject.PromisedDate;
            }
            set
            {
                this.BusinessObject.PromisedDate = value;
            }
        }

        /// <summary>
        /// An object-typed twin of PromisedDate for binding; the setter casts, so any value other
        /// than a DateTime or null throws InvalidCastException.
        /// </summary>
        public object PromisedDateBinding
        {
            get
            {
                return this.BusinessObject.PromisedDate;
            }
            set
            {
                this.BusinessObject.PromisedDate = (DateTime?)value;
            }
        }

        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        [BusinessEntityPropertyMapping("DocumentActionIntended")]
        public UIDocumentAction DeliveryStatus
        {
            // Translates between the UI enum and the business DocumentActionIntended value in both
            // directions.
            get { return UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(BusinessObject.DocumentActionIntended); }
            set { BusinessObject.DocumentActionIntended = UIDocumentActionMethods.ConvertUIDocumentActionToDocumentAction(value); }
        }

        #endregion SaleProperties

        #region SaleProperties information that is ReadOnly for display
        /// <summary>
        /// Fixed values for a quote: no credit, status "Quote" and never reversible.
        /// </summary>
        public decimal CreditAmount
        {
            get { return decimal.Zero; }
        }

        public decimal? CreditAmountForeign
        {
            get { return null; }
        }

        public string Status
        {
            get { return "Quote"; }
        }

        public bool CanReverse
        {
            get { return false; }
        }

        public string CustomerName
        {
            // Empty when no card is chosen.
            get { return Card == null ? String.Empty : Card.CardName; }
        }

        public int? ActivitySlipTransactionId
        {
            get { return this.BusinessObject.ActivitySlipTransactionId; }
        }
        #endregion SaleProperties

        #region SubTotatl
        [MultiCurrencyAmountMapping(typeof(UISaleQuoteFinancialLine), "Amount")]
        public decimal SubTotal
        {
            // Sums Amount over the entries of Lines that are UISaleQuoteFinancialLine; reading it
            // builds Lines if needed.
            get { return Lines.OfType<UISaleQuoteFinancialLine>().Sum(l => l.Amount); }
        }
        public decimal SubTotalForeign
        {
            get { return Lines.OfType<UISaleQuoteFinancialLine>().Sum(line => line.AmountForeign); }
        }

        public decimal SubTotalProxy
        {
            get { return IsForeignCurrency ? SubTotalForeign : SubTotal; }
        }
        #endregion

        #region TaxTotal
        public decimal TaxTotal
        {
            get
            {
                // Sums the tax of the financial lines and adds the freight line's tax separately
                // when one exists. With no lines and no freight the total is 0.
                decimal taxTotal = Lines.OfType<UISaleQuoteFinancialLine>().Sum(y => y.TaxAmount);

                if (FreightLine != null)
                {
                    taxTotal += FreightLine.TaxAmount;
                }

                return taxTotal;
            }
        }

        [MultiCurrencyAmountMapping("AmountForeign")]
        public decimal TaxTotalForeign
        {
            get
            {
                // Same summation over foreign tax amounts; this value feeds AmountForeign.
                decimal taxTotal = Lines.OfType<UISaleQuoteFinancialLine>().Sum(y => y.TaxAmountForeign);

                if (FreightLine != null)
                {
                    taxTotal += FreightLine.TaxAmountForeign;
                }

                return taxTotal;
            }
        }

        public decimal TaxTotalProxy
        {
            get { return IsForeignCurrency ? TaxTotalForeign : TaxTotal; }
        }

        #endregion

        #region Layout

        public LayoutType EnterSalesLayoutType
        {
            get
            {
                PropertyObject layout;
                // A stored "Layout" entry wins, and a value that cannot be read as an integer
                // counts as 0. Otherwise the layout is inferred from the lines in order: any
                // time-billing line gives TimeBilling, then any item line gives Item, then the
                // first financial line's business type gives Miscellaneous or Professional.
                // Anything else, including no financial lines at all, gives Service.
                if (BusinessObject.Properties.TryGetValue("Layout", out layout) && layout != null)
                {
                    return (LayoutType)layout.ToIntOrDefault(0);
                }
                if (Lines.OfType<UISaleQuoteTimeBillingLine>().Any())
                {
                    return LayoutType.TimeBilling;
                }
                if (Lines.OfType<UISaleQuoteItemLine>().Any())
                {
                    return LayoutType.Item;
                }
                var firstLine = (UISaleQuoteFinancialLine)Lines.OfType<IUIFinancialLine>().FirstOrDefault();
                if (firstLine == null)
                {
                    return LayoutType.Service;
                }
                if (firstLine.BusinessObject is ISaleQuoteMiscellaneousLine)
                {
                    return LayoutType.Miscellaneous;
                }
                if (firstLine.BusinessObject is ISaleQuoteProfessionalLine)
                {
                    return LayoutType.Professional;
                }
                return LayoutType.Service;
            }
            set
            {
                // Applies the layout to the line list, which builds it if needed, and then stores
                // the numeric value in the property bag, adding or replacing the entry.
                Lines.LayoutType = value;
                if (BusinessObject.Properties.ContainsKey("Layout"))
                {
                    BusinessObject.Properties["Layout"] = new PropertyObject((int)value);
                }
                else
                {
                    BusinessObject.Properties.Add("Layout", new PropertyObject((int)value));
                }
            }
        }

        #endregion

        #region IUISalesRegister

        public DateTime? DateClosed
        {
            // Register values for a quote: never closed, type "Quote" and never historical.
            get { return null; }
        }

        public int? CardId
        {
            get { return BusinessObject.CardId; }
        }

        public string SaleType
        {
            get { return "Quote"; }
        }

        public bool IsHistorical
        {
            get { return false; }
        }

        public bool HasAttachedDocuments { get; set; }

        #endregion

        #region Card Address

        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public UICardLookup CardForAddress
        {
            get { return _cardForAddress; }
            // Stores the address card. When it differs from the current customer by Id, it is
            // marked as chosen explicitly, after which Card changes no longer replace it.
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
        /// Replaces the address card only when none is set or the Id differs.
        /// </summary>
        public void SetCardForAddress(UICardLookup card)
        {
            if (_cardForAddress == null || _cardForAddress.Id != card.Id)
            {
                _cardForAddress = card;
            }
        }

        /// <summary>
        /// Leaves an explicitly chosen address card alone unless cardChange is true.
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
        /// Prefers the address card and formats the address at the given index through
        /// AddressFormatter. Without one it falls back to the customer card entity, and with no
        /// customer either it sets an empty address.
        /// </summary>
        public void SetAddress(int index)
        {
            if (_cardForAddress != null)
            {
                Address = AddressFormatter.GetCardFullAddressByIndex(Context, _cardForAddress.Id, index);
                return;
            }
            Address = Card == null ? "" : ((UICard)Card.GetUIEntityFromLookup()).GetCardFullAddressByIndex(index);
        }

        #endregion

        public ICustomerSellingDetailsLookup CustomerSellingDetails
        {
            get
            {
                // Fetched again whenever nothing is cached or the cached Id differs from the
                // current card's. Card must be set, and a failed lookup throws HuxleyUIException
                // with ObjectNotFound.
                if (_customerSellingDetails == null || ((IEntity)_customerSellingDetails).Id != Card.Id)
                {
                    if (!((IUIObjectCache)Context).TryGetLookupObjectWithRefresh<ICustomerSellingDetailsLookup>(Card.Id, out _customerSellingDetails))
                    {
                        throw new HuxleyUIException(UIExceptionCode.ObjectNotFound);
                    }
                }
                return _customerSellingDetails;
            }
        }

        /// <summary>
        /// Recalculates the tax of every line and then of the freight line; reading Lines builds
        /// the list if needed.
        /// </summary>
        internal void RecalculateAllTax()
        {
            if (Lines != null)
            {
                Lines.RecalculateAllTax();
                if (FreightLine != null)
                {
                    FreightLine.CalculateTaxAmount();
                }
            }
        }

        #region GetFinancialLines

        IEnumerable<IUIFinancialLine> IUIBaseGetFinancialLines.GetFinancialLines()
        {
            // Hands the line list and the freight line over together, so callers see the freight
            // alongside the other financial lines.
            return new UISaleQuoteFinancialLineList(Lines, FreightLine);
        }

        #endregion

        #region IUICreditTerms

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
            // This is the tax-inclusive Amount, because Amount adds TaxTotal.
            get { return Amount.Value; }
        }

        DateTime IUICreditTerms.SaleDate
        {
            get { return DateOccurred.Date; }
        }

        string IUICreditTerms.CustomerName
        {
            get { return Card.CardName; }
        }

        #endregion IUICreditTerms

        #region IUISaleTerms

        DateTime IUISaleTerms.DiscountDate
        {
            get { return BusinessObject.DiscountDate; }
        }

        IUIAmount IUISaleTerms.DiscountAmount
        {
            // Built from the business object's discount amount on each read.
            get { return BuildUIObject<IAmount, UIAmount>(BusinessObject.DiscountAmount); }
        }

        DateTime IUISaleTerms.DueDate
        {
            get { return BusinessObject.DueDate; }
        }

        [MultiCurrencyAmountMapping("Amount")]
        decimal IUISaleTerms.MonthFinanceCharge
        {
            // Multiplies the tax-inclusive total by the late-payment charge divided by 100 and
            // converted to decimal.
            get { return Amount.Value * Convert.ToDecimal(CreditTerms.BusinessObject.ChargeForLatePayment / 100); }
        }
        #endregion IUISaleTerms

        #region IUISaleLinkAccountHelper

        IUIFinancialLine IUISaleLinkAccountHelper.FreightLine
        {
            get { return FreightLine; }
        }

        [MultiCurrencyAmountMapping("Amount")]
        decimal IUISaleLinkAccountHelper.FreightAmount
        {
            get { return Freight; }
        }

        decimal IUISaleLinkAccountHelper.PaidToday
        {
            // A quote takes no payment, so nothing is ever paid today.
            get { return 0; }
        }

        void IUISaleLinkAccountHelper.SetFreightAccount(int? accountId)
        {
            // Ignored when the quote has no freight line; reading FreightLine may wrap an existing
            // one first.
            if (FreightLine != null)
            {
                FreightLine.SetDefaultAccount(accountId);
            }
        }

        #endregion IUISaleLinkAccountHelper

        #region Customer Tax Code

        [EnterSalesCloneTag(CloneTypes.All, CloneTargets.All)]
        public UITaxCode CustomerTaxCode
        {
            // Only kept in this facade; nothing is written to BusinessObject.
            get { return this._customerTaxCode; }
            set { this._customerTaxCode = value; }
        }
        #endregion Customer Tax Code

        public IList<IUIEnterSalesLineBase> GetLines()
        {
            // Returns a new list each call, holding the lines that implement
            // IUIEnterSalesLineBase.
            return Lines.OfType<IUIEnterSalesLineBase>().ToList();
        }

        public IUIEnterSalesLineBase GetFreightLine()
        {
            return FreightLine;
        }

        /// <summary>
        /// Mappings aimed at the freight line type resolve to the cached freight facade field. This
        /// can be null when FreightLine was never read, since the field is used and not the lazy
        /// property.
        /// </summary>
        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            if (mapping != null && mapping.MappedType == typeof(UISaleQuoteFreightLine))
                return _freightLine;

            return base.GetObjectByMapping(mapping);
        }

        protected override IEnumerable<IValidationResult> GetValidationResults(object businessObject, IEnumerable<string> propertyNames, bool shouldRunInBackground = true)
        {
            // In edit-template mode a sale quote is validated by the template-specific routine;
            // otherwise the base validation runs with the caller's background flag.
            if(this.IsInEditTemplateMode && businessObject is ISaleQuote)
            {
                return GetValidationResultsOnEditTemplateMode((ISaleQuote)businessObject, propertyNames);
            }

            return base.GetValidationResults(businessObject, propertyNames, shouldRunInBackground);
        }
        
        /// <summary>
        /// Gives access to the base validation with the background flag fixed to true.
        /// </summary>
        private IEnumerable<IValidationResult> GetBaseValidationResults(ISaleQuote businessObject, IEnumerable<string> propertyNames)
        {
            return base.GetValidationResults(businessObject, propertyNames, true);
        }

        /// <summary>
        /// A throwaway freight line facade, given this context and validator, exists only to read
        /// its rules. They are converted into rules on this type for "Amount" and appended after
        /// the incoming rules, so freight problems are reported on the quote.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var compiledRules = new List<IUIBusinessRuleDescriptor>();
            compiledRules.AddRange(uiRules);

            var dummyFreightLine = new UISaleQuoteFreightLine();
            dummyFreightLine.SetContext(Context);
            dummyFreightLine.SetValidator(ValidationService);

            var rules = dummyFreightLine.GetObjectRules();
            var newtypeRules = UIRuleConversion.ConvertUIRulesToNewType(typeof(UISaleQuoteFreightLine),
                GetType(), rules, "Amount");

            compiledRules.AddRange(newtypeRules);
            return compiledRules;
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var converted = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));
            // Only for TaxCode results: on a foreign-currency quote, a freight tax code whose
            // calculation method is not allowed for foreign transactions adds an error on
            // FreightTaxCode. A missing freight tax code passes null to that check.
            if (wrappedPropertyName == "TaxCode")
            {
                if (ForeignCurrencyId.HasValue && TaxCodeCalculationMethod.NotAllowedForForeignTransaction(FreightTaxCode?.BusinessObject.CalculationMethod))
                {
                    converted.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => FreightTaxCode), Severity.Error, UIValidationCode.TheTaxCodeCannotBeUsedForForeignCurrency));
                }
            }
            return converted;
        }
    }
}
