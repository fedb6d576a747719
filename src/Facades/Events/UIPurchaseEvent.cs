using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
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
    /// An object that represents a core model for a Purchase Event (ie: Bill)
    /// </summary>
    public class UIPurchaseEvent :
        UIBaseTransferEvent,
        IUIEntity<IPurchaseEvent>,
        IUIObject<IPurchaseEvent>,
        IUIPurchaseRegister,
        IUICardAdressHelper,
        IUIBaseGetFinancialLines,
        IUIPurchaseTerms,
        IUICreditTerms,
        IUIEnterPurchases
    {
        #region Members

        private UIPurchaseEventLineList _lines;
        private UIShippingMethodLookup _shippingMethod;
        private UITerm _creditTerm;
        private UIPurchaseEventFreightLine _freightLine;
        private UITaxCode _freightTaxCode;
        private bool _isCardForAddressSet;
        private UICardLookup _cardForAddress;
        private ISupplierBuyingDetailsLookup _supplierBuyingDetails;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UIPurchaseEvent"/> class.
        /// </summary>
        /// <param name="purchaseEvent">The purchase event.</param>
        public UIPurchaseEvent(IPurchaseEvent purchaseEvent)
            : base(purchaseEvent)
        {
        }

        /// <summary>
        /// Cleans up the UIObject and its child UIObjects and childLists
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

        #endregion

        #region Real Properties

        /// <summary>
        /// Gets the business object.
        /// </summary>
        /// <value>The business object.</value>
        public new IPurchaseEvent BusinessObject => base.BusinessObject as IPurchaseEvent;

        /// <summary>
        /// Injects the business object.
        /// </summary>
        /// <param name="businessObject">The business object.</param>
        public new void InjectBusinessObject(IPurchaseEvent businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Gets the guid that is the LifecycleUid of the Bill
        /// </summary>
        /// <value>The LifecycleUid.</value>
        public Guid LifecycleUid => BusinessObject.LifecycleUID ?? Guid.Empty;

        /// <summary>
        /// Gets the Id of the Source Purchase Order.
        /// </summary>
        /// <value>The Id of the Source Purchase Order.</value>
        public int? SourcePurchaseOrderId => BusinessObject.SourcePurchaseOrderId;

        /// <summary>
        /// Gets or sets the layout type of the Bill (ie. Service, Item, Professional or Miscellaneous).
        /// </summary>
        /// <value>The layout type.</value>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public LayoutType EnterPurchasesLayoutType
        {
            get
            {
                // A stored "Layout" property always wins over inference. The layout is only
                // inferred from the lines when that property is absent or null.
                if (
                    BusinessObject.Properties.TryGetValue("Layout", out var layoutProperty) &&
                    layoutProperty != null)
                {
                    return (LayoutType)layoutProperty.ToIntOrDefault();
                }

                var findItemLine = Lines.OfType<UIPurchaseEventItemLine>();

                var enumerable = findItemLine as UIPurchaseEventItemLine[] ?? findItemLine.ToArray();

                // Any item line makes the layout Item, whatever other lines exist.
                if (enumerable.Any())
                {
                    return LayoutType.Item;
                }

                var financialLine = (UIPurchaseEventFinancialLine)Lines.OfType<IUIFinancialLine>().FirstOrDefault();

                // With no financial lines, for example on an empty bill, the layout defaults to
                // Service.
                if (financialLine == null)
                {
                    return LayoutType.Service;
                }

                if (financialLine.BusinessObject is IPurchaseEventMiscellaneousLine)
                {
                    return LayoutType.Miscellaneous;
                }

                if (financialLine.BusinessObject is IPurchaseEventProfessionalLine)
                {
                    return LayoutType.Professional;
                }

                return LayoutType.Service;
            }
            set
            {
                // The list's layout is set before the stored property, so both agree when the
                // change notification fires.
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

        /// <summary>
        /// Gets or sets the lines.
        /// </summary>
        /// <value>The lines.</value>
        public UIPurchaseEventLineList Lines
        {
            get
            {
                if (_lines == null)
                {
                    // force the freight to the bottom if exists
                    var bo = BusinessObject.Lines.OfType<IPurchaseEventFreightLine>().SingleOrDefault();

                    // The freight line is moved to the end of the stored lines before the list is
                    // built, so the freight line always sits below the other lines.
                    // SingleOrDefault throws if the record holds more than one freight line.
                    if (bo != null && BusinessObject.Lines.Last() != bo)
                    {
                        BusinessObject.Lines.Remove(bo);
                        BusinessObject.Lines.Add(bo);
                    }

                    // The list is built once and cached. Later changes to the record's lines reach
                    // it only through OnBusinessObjectChanged or the ListChanged handler.
                    _lines = BuildUIObject<IPurchaseEventLineBase, UIPurchaseEventLineList>(BusinessObject.Lines);

                    // Financial lines get the bill date, the tax setting and the exchange rate.
                    // When no rate is stored, the rate defaults to 1 so local and foreign amounts
                    // stay equal.
                    _lines.
                        Where(x => x is UIPurchaseEventFinancialLine)
                        .Cast<UIPurchaseEventFinancialLine>()
                        .ForEach(x => x.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, x.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue,
                            BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1m)));

                    _lines.
                        Where(x => x is UIPurchaseEventItemLine)
                        .Cast<UIPurchaseEventItemLine>()
                        .ForEach(x => x.SetupItemLine());

                    // This has to run after _lines is assigned. When there is no stored "Layout"
                    // property, EnterPurchasesLayoutType reads Lines to work out the layout, so it
                    // must find the list already built rather than re-entering this branch.
                    _lines.LayoutType = EnterPurchasesLayoutType;

                    // The handler is attached only after setup, so building the list does not mark
                    // the bill dirty.
                    _lines.ListChanged += Lines_ListChanged;
                    _lines.InjectParentUIEvent(this);
                }

                return _lines;
            }

            set { _lines = value; }
        }

        /// <summary>
        /// Gets or sets the Reference for the Bill.
        /// </summary>
        /// <value>The Reference.</value>
        /// <remarks>Note: Reference is called the EventId in Purchasing</remarks>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public new string EventId
        {
            get => base.EventId;
            set
            {
                if (!string.IsNullOrEmpty(value) &&
                    int.TryParse(value, out var number) &&
                    number > 0)
                {
                    // A positive number is zero-padded to eight digits, so "42" becomes
                    // "00000042". Zero, negative numbers, text and numbers too large for int are
                    // stored as typed.
                    base.EventId = number.ToString("d8");
                }
                else
                {
                    base.EventId = value;
                }
            }
        }

        /// <summary>
        /// Handles the ListChanged event of Lines control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ListChangedEventArgs"/> instance containing the event data.</param>
        private void Lines_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                if (_lines[e.NewIndex] is UIPurchaseEventFinancialLine ui)
                {
                    ui.InjectParentUIEvent(this);
                    ui.DateOccurred = DateOccurred;
                    ui.IsTaxExclusive = IsTaxExclusive;
                }
                else if (_lines[e.NewIndex] is UIPurchaseEventSubTotalLine)
                {
                    IsDirty = true;
                }
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                IsDirty = true;
            }
        }

        /// <summary>
        /// Gets the sub total.
        /// </summary>
        /// <value>The sub total.</value>
        [MultiCurrencyAmountMappingAttribute(typeof(UIPurchaseEventFinancialLine), nameof(UIPurchaseEventFinancialLine.Amount))]
        public decimal SubTotal
        {
            get
            {
                if (!ForeignCurrencyId.HasValue)
                {
                    // For a local bill the subtotal is the plain sum of the line amounts.
                    return Lines.OfType<UIPurchaseEventFinancialLine>().Sum(line => line.Amount);
                }

                // For a foreign bill the local subtotal is derived from the foreign subtotal and
                // then rounded, rather than summed from each line's local amount. For example, a
                // foreign subtotal of 100 at rate 0.75 gives 100 / 0.75 = 133.33.
                return RoundingUtility.RoundLocalCurrency(SubTotalForeign /
                    CurrencyExchangeRate.GetValueOrDefault(1));
            }
        }

        /// <summary>
        /// Gets the SubTotal but only in foreign currency.
        /// </summary>
        /// <value>The sub total foreign.</value>
        public decimal SubTotalForeign => Lines.OfType<UIPurchaseEventFinancialLine>().Sum(line => line.AmountForeign);

        /// <summary>
        /// Gets the tax total.
        /// </summary>
        /// <value>The tax total.</value>
        [MultiCurrencyAmountMappingAttribute(typeof(UIPurchaseEventFinancialLine), "EffectiveTaxAmount")]
        public decimal TaxTotal
        {
            get
            {
                // Freight is held outside the financial lines summed here, so its tax is added
                // separately below.
                var result = Lines.OfType<UIPurchaseEventFinancialLine>().Sum(y => y.TaxAmount);
                if (FreightLine != null)
                {
                    result += FreightLine.TaxAmount;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the tax total but only in foreign currency.
        /// </summary>
        /// <value>The tax total foreign.</value>
        public decimal TaxTotalForeign
        {
            get
            {
                var result = Lines.OfType<UIPurchaseEventFinancialLine>().Sum(y => y.TaxAmountForeign);
                if (FreightLine != null)
                {
                    result += FreightLine.TaxAmountForeign;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the amount.
        /// </summary>
        /// <value>The amount.</value>
        public IUIAmount Amount
        {
            get
            {
                // A new summary amount is built on every read. The value shown includes the tax on
                // the lines and the freight.
                var summaryAmount = BuildUIObject<IAmount, UISummaryAmount>();

                summaryAmount.SetInitialValues(
                    base.Amount.ForeignCurrency,
                    base.Amount.CurrencyExchangeRate,
                    base.Amount.Value + TaxTotal,
                    base.Amount.ValueInLocalCurrency + TaxTotal);

                return summaryAmount;
            }
        }

        /// <summary>
        /// Gets a string showing the amount of the event plus the
        /// exchange.
        /// </summary>
        /// <value>The amount string.</value>
        [MultiCurrencyAmountMapping(nameof(Amount))]
        public string AmountString
        {
            get
            {
                // Without a context there is no local currency code, so nothing is shown.
                if (Context == null)
                {
                    return string.Empty;
                }

                // The amount is rounded to two places, with halves rounded away from zero. For
                // example, 250 foreign at rate 0.8 gives 312.50.
                var localAmount = Math.Round(
                    AmountForeign.GetValueOrDefault() /
                    CurrencyExchangeRate.GetValueOrDefault(1),
                    2,
                    MidpointRounding.AwayFromZero);

                return $"= {localAmount:N2} {Context.CompanySettings.LocalCurrencyFormat.CurrencyCode}";
            }
        }

        /// <summary>
        /// Gets the amount in the foreign currency if there is one
        /// </summary>
        /// <value>The amount in the foreign currency.</value>
        public decimal? AmountForeign => BusinessObject.AmountForeign.GetValueOrDefault() + TaxTotalForeign;

        /// <summary>
        /// Gets the balance due.
        /// </summary>
        /// <value>The balance due.</value>
        [MultiCurrencyAmountMapping(nameof(Amount))]
        public virtual decimal BalanceDue
        {
            get
            {
                // A local bill's balance is the total including tax, less the amount paid to date.
                if (!BusinessObject.IsForeignPurchase)
                {
                    return Amount.Value - PaidToDate;
                }

                // A foreign bill's local balance is derived from the foreign balance, not from the
                // local paid amount. For example, 500 foreign less 200 paid at rate 0.5 gives 300
                // / 0.5 = 600.00.
                return RoundingUtility.RoundLocalCurrency(BalanceDueForeign.GetValueOrDefault() /
                    CurrencyExchangeRate.GetValueOrDefault(1));
            }
        }

        /// <summary>
        /// Gets the balance due in the foreign currency if there is one
        /// </summary>
        /// <value>The balance due in the foreign currency.</value>
        public virtual decimal? BalanceDueForeign
        {
            get
            {
                // A local bill has no foreign balance.
                if (!BusinessObject.IsForeignPurchase)
                {
                    return null;
                }

                var amountForeign = AmountForeign;
                var paidToDateForeign = PaidToDateForeign;

                if (amountForeign == null)
                {
                    return null;
                }

                // The foreign balance is the foreign amount including tax, less the foreign amount
                // paid.
                return amountForeign.GetValueOrDefault() - paidToDateForeign;
            }
        }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>The address.</value>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public string Address
        {
            get => BusinessObject.Address;
            set => BusinessObject.Address = value;
        }

        /// <summary>
        /// Gets or sets the supplier invoice identifier.
        /// </summary>
        /// <value>The supplier invoice identifier.</value>
        [BusinessEntityPropertyMapping("ReferenceForCard")]
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public string SupplierInvoiceIdentifier
        {
            // Null is shown as an empty string. The setter stores the value as given, including
            // null.
            get => BusinessObject.ReferenceForCard != null
                ? BusinessObject.ReferenceForCard
                : string.Empty;

            set => BusinessObject.ReferenceForCard = value;
        }
        /// <summary>
        /// Gets or sets the customer purchase order identifier.
        /// </summary>
        /// <value>The customer purchase order identifier.</value>
        /// <remarks>This is the purchase bill's Reference field.</remarks>
        public string CustomerPurchaseOrderIdentifier { get; set; }

        /// <summary>
        /// Whether the bill is overpaid and converted to a Debit
        /// </summary>
        /// <value>Whether the bill is overpaid and converted to a Debit</value>
        public bool IsDebit => BusinessObject.IsOverpaid;

        /// <summary>
        /// Gets or sets the delivery status of the Bill.
        /// </summary>
        /// <value>The delivery status.</value>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping("DocumentActionIntended")]
        public UIDocumentAction DeliveryStatus
        {
            get => UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(BusinessObject.DocumentActionIntended);
            set => BusinessObject.DocumentActionIntended = value.ConvertUIDocumentActionToDocumentAction();
        }

        /// <summary>
        /// Whether or not it's taxable.
        /// </summary>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMappingAttribute("TaxablePaymentsReporting")]
        public bool? TaxablePaymentsReporting
        {
            get => BusinessObject.TaxablePaymentsReporting;
            set => BusinessObject.TaxablePaymentsReporting = value;
        }

        /// <summary>
        /// Gets or sets the shipping method.
        /// </summary>
        /// <value>The shipping method.</value>
        [BusinessEntityPropertyMapping("ShippingMethodId")]
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public UIShippingMethodLookup ShippingMethod
        {
            get
            {
                if (_shippingMethod == null)
                {
                    // The lookup is only built when an id is stored. Without an id this returns
                    // null each time and tries again on the next read.
                    if (BusinessObject.ShippingMethodId.HasValue)
                    {
                        _shippingMethod =
                            BuildLookup<UIShippingMethodLookup, IShippingMethodLookup>(BusinessObject.ShippingMethodId);
                    }
                }

                return _shippingMethod;
            }

            set
            {
                _shippingMethod = value;

                // Clearing the shipping method also clears the stored id.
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

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>The comment.</value>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public string Comment
        {
            get => BusinessObject.Comment ?? string.Empty;
            set => BusinessObject.Comment = value;
        }

        /// <summary>
        /// Gets or sets the promised date.
        /// </summary>
        /// <value>The promised date.</value>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public DateTime? PromisedDate
        {
            get => BusinessObject.PromisedDate;
            set => BusinessObject.PromisedDate = value;
        }

        /// <summary>
        /// Gets or sets the promised date binding. NOTE: we cannot have
        /// nullable values in our huxley domain object.  So for binding
        /// purposes we set a nullable value.
        /// </summary>
        /// <value>The promised date binding.</value>
        public object PromisedDateBinding
        {
            get => BusinessObject.PromisedDate;
            // A value that is neither a DateTime nor null throws an InvalidCastException here.
            set => BusinessObject.PromisedDate = (DateTime?)value;
        }

        /// <summary>
        /// Gets the status of the PurchaseEvent
        /// </summary>
        /// <value>The status.</value>
        public string Status
        {
            get
            {
                // An overpaid bill shows as "Debit" whatever its open or closed state.
                if (BusinessObject.IsOverpaid)
                {
                    return "Debit";
                }

                return BusinessObject.IsOpen
                    ? Languages.Enum_PurchaseRegisterStatus_OpenBill
                    : Languages.Enum_PurchaseRegisterStatus_CloseBill;
            }
        }

        /// <summary>
        /// Gets the paid to date mutable.
        /// </summary>
        /// <value>The paid to date mutable.</value>
        public IUIMutableAmount PaidToDateMutable =>
            BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.PaidToDate);

        /// <summary>
        /// Gets the paid to date
        /// </summary>
        /// <value>The paid to date.</value>
        [MultiCurrencyAmountMapping(nameof(PaidToDate))]
        public decimal PaidToDate => PaidToDateMutable.Value;

        /// <summary>
        /// Gets the Paid To Date but only in foreign currency.
        /// </summary>
        /// <value>The paid to date forign.</value>
        public decimal PaidToDateForeign => BusinessObject.PaidToDateForeign;

        /// <summary>
        /// Gets the name of the supplier.
        /// </summary>
        /// <value>The name of the supplier.</value>
        public string SupplierName =>
            Card != null ? Card.CardName : string.Empty;

        /// <summary>
        /// Gets or sets the credit terms.
        /// </summary>
        /// <value>The credit terms.</value>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public UITerm CreditTerms
        {
            get
            {
                // reset the credit terms if the card is null
                if (Card == null)
                {
                    return null;
                }

                if (_creditTerm == null)
                {
                    _creditTerm =
                        BuildUIObject<ITerm, UITerm>(BusinessObject.CreditTerms);
                }

                return _creditTerm;
            }
            set
            {
                // Null is ignored, so the existing terms stay in place.
                if (value == null)
                {
                    return;
                }

                // The terms are copied field by field onto the bill's own terms object instead of
                // being replaced. This keeps the cached UITerm that wraps that object valid.
                BusinessObject.CreditTerms.PaymentType
                    = value.BusinessObject.PaymentType;

                BusinessObject.CreditTerms.ChargeForLatePayment
                    = value.BusinessObject.ChargeForLatePayment;

                BusinessObject.CreditTerms.DiscountForEarlyPayment
                    = value.BusinessObject.DiscountForEarlyPayment;

                BusinessObject.CreditTerms.NumberOfDaysForBalanceDue
                    = value.BusinessObject.NumberOfDaysForBalanceDue;

                BusinessObject.CreditTerms.NumberOfDaysForDiscount
                    = value.BusinessObject.NumberOfDaysForDiscount;
            }
        }

        /// <summary>
        /// Gets a freight line.
        /// </summary>
        /// <value>The freight line.</value>
        public UIPurchaseEventFreightLine FreightLine
        {
            get
            {
                // The freight line is built once and cached. RemoveFreightLine clears the cache.
                if (_freightLine != null)
                {
                    return _freightLine;
                }

                // SingleOrDefault throws if the record holds more than one freight line.
                var bo = BusinessObject.Lines.SingleOrDefault(x => x is IPurchaseEventFreightLine);

                if (bo == null)
                {
                    return null;
                }

                _freightLine = BuildUIObject<IPurchaseEventFreightLine, UIPurchaseEventFreightLine>(bo as IPurchaseEventFreightLine);
                _freightLine.InjectParentUIEvent(this);
                _freightLine.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, bo as IPurchaseEventFinancialLine,
                    BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1m));
                // The line's tax code is remembered unless a freight tax code was already set
                // before the line was wrapped.
                _freightTaxCode = _freightTaxCode ?? _freightLine.TaxCode;
                return _freightLine;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be reversed.
        /// </summary>
        /// <value>     <c>true</c> if this instance can be reversed; otherwise, <c>false</c>.</value>
        public bool CanReverse => true;

        /// <summary>
        /// Remove the freight line from the purchase event.
        /// </summary>
        public void RemoveFreightLine()
        {
            var line = BusinessObject.Lines.SingleOrDefault(a => a is IPurchaseEventFreightLine) as IPurchaseEventFreightLine;

            if (line != null)
            {
                BusinessObject.Lines.Remove(line);
            }

            // The cache is cleared even when the record had no freight line, so a later read of
            // FreightLine looks at the record again.
            _freightLine = null;
            _freightTaxCode = null;
        }

        /// <summary>
        /// Makes the freight line.
        /// </summary>
        public void MakeFreightLine(IPurchaseEventFreightLine newFreightLine = null)
        {
            // This does nothing when a freight line is already cached, even if a different
            // newFreightLine is passed.
            if (_freightLine != null)
            {
                return;
            }

            var bo = BusinessObject.Lines.SingleOrDefault(a => a is IPurchaseEventFreightLine) as IPurchaseEventFreightLine;

            if (bo == null)
            {
                // When the record has no freight line, the passed line is used if given; otherwise
                // the purchase service supplies a new one. Either way it is added to the record.
                _freightLine = newFreightLine == null ? BuildUIObject<IPurchaseEventFreightLine, UIPurchaseEventFreightLine>(
                    Context.CreateService<IIntPurchaseEventService>(false).GetNewFreightLine()) 
                    : BuildUIObject<IPurchaseEventFreightLine, UIPurchaseEventFreightLine>(newFreightLine);
                
                BusinessObject.Lines.Add(_freightLine.BusinessObject);
                _freightLine.InjectParentUIEvent(this);

                // The default purchase freight account is applied only when one is configured. If
                // several match, the first is used.
                if (Context.DefaultAccounts.Any(a => a.SettingType == DefaultAccountSettingType.PurchaseFreightDefaultAccount))
                {
                    _freightLine.SetDefaultAccount(Context.DefaultAccounts.First(a => a.SettingType == DefaultAccountSettingType.PurchaseFreightDefaultAccount).AccountId);
                }

                _freightLine.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, _freightLine.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue,
                    BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1m));
            }
            else
            {
                _freightLine = BuildUIObject<IPurchaseEventFreightLine, UIPurchaseEventFreightLine>(bo);
                _freightLine.InjectParentUIEvent(this);
                _freightLine.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, _freightLine.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue,
                    BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1m));
            }

            _freightTaxCode = _freightTaxCode ?? _freightLine.TaxCode;
        }

        /// <summary>
        /// Gets or sets the freight.
        /// </summary>
        /// <value>The freight.</value>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping(typeof(UIPurchaseEventFreightLine), nameof(UIPurchaseEventFreightLine.Amount), true)]
        [MultiCurrencyAmountMapping(typeof(UIPurchaseEventFreightLine), nameof(UIPurchaseEventFreightLine.Amount))]
        public decimal Freight
        {
            get => FreightLine != null ? FreightLine.Amount : 0.0m;
            set
            {
                // Without a freight line, setting the amount does nothing. MakeFreightLine must
                // run first.
                if (FreightLine == null)
                {
                    return;
                }

                FreightLine.Amount = value;
                // After the amount changes, the tax code last chosen for freight on this bill is
                // applied to the line again.
                FreightLine.TaxCode = _freightTaxCode;
            }
        }

        /// <summary>
        /// Gets or sets the freight in foriegn currency if the bill
        /// has one.
        /// </summary>
        /// <value>The freight in foriegn currency.</value>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping(typeof(UIPurchaseEventFreightLine), nameof(UIPurchaseEventFreightLine.AmountForeign), true)]
        [MultiCurrencyAmountMapping(typeof(UIPurchaseEventFreightLine), nameof(UIPurchaseEventFreightLine.AmountForeign))]
        public decimal FreightForeign
        {
            get => FreightLine != null ? FreightLine.AmountForeign : 0.0m;
            set
            {
                if (FreightLine == null)
                {
                    return;
                }

                FreightLine.AmountForeign = value;
                // The same rule applies as for Freight: the remembered freight tax code is applied
                // again after the foreign amount changes.
                FreightLine.TaxCode = _freightTaxCode;
            }
        }

        /// <summary>
        /// Gets or sets the freight tax code.
        /// </summary>
        /// <value>The freight tax code.</value>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping(typeof(UIPurchaseEventFreightLine), nameof(UIPurchaseEventFreightLine.TaxCode), true)]
        public UITaxCode FreightTaxCode
        {
            get => FreightLine != null ? FreightLine.TaxCode : null;
            set
            {
                // The code is remembered even when there is no freight line, so later Freight and
                // FreightForeign sets can apply it.
                _freightTaxCode = value;

                if (FreightLine != null)
                {
                    FreightLine.TaxCode = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating that the amount will be converted into a debit. Has the same value as DebitAmount.
        /// </summary>
        [MultiCurrencyAmountMapping(nameof(Amount))]
        public decimal DebitAmount => BusinessObject.IsOverpaid ? BalanceDue : 0.0m;
        #endregion

        #region Methods
        /// <summary>
        /// Gets Lines.
        /// </summary>
        /// <returns>Lines.</returns>
        public IList<IUIEnterPurchasesLineBase> GetLines()
        {
            return Lines.OfType<IUIEnterPurchasesLineBase>().ToList();
        }

        /// <summary>
        /// Gets FreightLine.
        /// </summary>
        /// <returns>IUIEnterPurchasesLineBase.</returns>
        public IUIEnterPurchasesLineBase GetFreightLine()
        {
            return FreightLine;
        }
        #endregion

        /// <summary>
        /// Gets the purchase type shown in the register.
        /// </summary>
        public string PurchaseType => "Bill";

        /// <summary>
        /// Gets the date the bill was closed.
        /// </summary>
        public DateTime? DateClosed => null;

        /// <summary>
        /// Gets the card identifier.
        /// </summary>
        public int? CardId => BusinessObject.CardId;

        /// <summary>
        /// Some child objects of the UI object might need to
        /// respond when the parent object changes the tax 
        /// setting.
        /// </summary>
        protected override void OnAfterIsTaxInclusive()
        {
            // These changes go only to children already built. Lines and freight built later pick
            // up the current setting in their getters.
            _lines?.SetIsTaxExclusive(IsTaxExclusive);
            if (_freightLine != null)
            {
                _freightLine.IsTaxExclusive = IsTaxExclusive;
            }
        }

        /// <summary>
        /// Some child objects of the UI object might need to
        /// respond when the parent object changes the date
        /// occurred.
        /// </summary>
        protected override void OnAfterDateOccurred()
        {
            // As with the tax setting, only children already built are updated here.
            _lines?.SetDateOccurred(DateOccurred);
            if (_freightLine != null)
            {
                _freightLine.DateOccurred = DateOccurred;
            }
        }

        /// <summary>
        /// Gets or sets the card.
        /// </summary>
        /// <value>The card.</value>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public new UICardLookup Card
        {
            get => base.Card;
            set => base.Card = value;
        }

        /// <summary>
        /// Update the transaction when the currency code changes.
        /// </summary>
        /// <param name="wasLocalCurrency"></param>
        /// <param name="isLocalCurrency"></param>
        protected override void OnAfterCurrencyCodeChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
            // During cloning, line amounts are left untouched by a currency change.
            if (IsCloning)
            {
                return;
            }

            // Reading Lines here builds the list if it has not been built yet.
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
        /// Tells the object to update all of its values if the rate has changed. It will recalculate all local amounts with the new exchange
        /// rate.
        /// </summary>
        /// <remarks>This happens after the value and any rounding rules have been applied.</remarks>
        /// <param name="oldExchangeRate">Old exchange rate.</param>
        /// <param name="newExchangeRate">New exchange rate.</param>
        protected override void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            // Nothing is recalculated until the bill has an exchange rate.
            if (Lines == null || !BusinessObject.CurrencyExchangeRate.HasValue)
            {
                return;
            }

            Lines.CalculateLocalAmountsFromForeignAmounts();

            if (FreightLine != null)
            {
                // Freight tax is recalculated before the local amount is derived from the foreign
                // amount.
                FreightLine.CalculateTaxAmount();
                FreightLine.CalculateLocalAmountFromForeignAmount();
            }
        }

        /// <summary>
        /// Gets or sets the card used for the address.
        /// </summary>
        /// <value>The card used for the address.</value>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public UICardLookup CardForAddress
        {
            get => _cardForAddress;
            set
            {
                _cardForAddress = value;
                // Choosing a card other than the bill's own card for the address marks it as
                // explicitly set. Choosing the same card, or null, leaves the flag as it was.
                if (Card != null)
                {
                    if (_cardForAddress != null && Card.Id != _cardForAddress.Id)
                    {
                        _isCardForAddressSet = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the card for address.
        /// </summary>
        /// <param name="card">The card.</param>
        public void SetCardForAddress(UICardLookup card)
        {
            // This always marks the address card as explicitly set when it changes. Passing null
            // throws.
            if (_cardForAddress == null || _cardForAddress.Id != card.Id)
            {
                _cardForAddress = card;
                _isCardForAddressSet = true;
            }
        }

        /// <summary>
        /// Sets the card for address.
        /// </summary>
        /// <param name="card">The card.</param>
        /// <param name="cardChange">if set to <c>true</c> [card change].</param>
        public void SetCardForAddress(UICardLookup card, bool cardChange)
        {
            // This replaces the address card only when none was set explicitly, or when the bill's
            // card itself changed.
            if (!_isCardForAddressSet || cardChange)
            {
                _cardForAddress = card;
            }
        }

        /// <summary>
        /// Sets the address.
        /// </summary>
        /// <param name="address">The address.</param>
        public void SetAddress(string address)
        {
            Address = address;
        }

        /// <summary>
        /// Sets the address.
        /// </summary>
        /// <param name="index">The index.</param>
        public void SetAddress(int index)
        {
            // The address comes from the address card when there is one; otherwise from the bill's
            // card. With neither, it is empty.
            if (_cardForAddress != null)
            {
                Address = AddressFormatter.GetCardFullAddressByIndex(Context, _cardForAddress.Id, index);
            }
            else
            {
                Address = Card == null ? "" : AddressFormatter.GetCardFullAddressByIndex(Context, Card.Id, index);
            }
        }

        /// <summary>
        /// Gets the supplier buying details.
        /// </summary>
        /// <value>The supplier buying details.</value>
        public ISupplierBuyingDetailsLookup SupplierBuyingDetails
        {
            get
            {
                // The details are fetched again whenever the bill's card changes. Card must not be
                // null here.
                if (_supplierBuyingDetails == null || _supplierBuyingDetails.Id != Card.Id)
                {
                    if (!Context.TryGetLookupObjectWithRefresh(Card.Id, out _supplierBuyingDetails))
                    {
                        // A supplier that cannot be found raises ItemNotFound instead of returning
                        // null.
                        throw new HuxleyUIException(UIExceptionCode.ItemNotFound);
                    }
                }

                return _supplierBuyingDetails;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is 
        /// the clone of the event.
        /// </summary>
        /// <value><c>true</c> if this instance is cloning; otherwise, <c>false</c>.</value>
        public bool IsCloning { get; set; }

        internal void RecalculateAllTax()
        {
            // Reading Lines builds the list, so in practice this early return never triggers.
            if (Lines == null)
            {
                return;
            }

            Lines.RecalculateAllTax();

            if (FreightLine != null)
                FreightLine.CalculateTaxAmount();
        }

        IEnumerable<IUIFinancialLine> IUIBaseGetFinancialLines.GetFinancialLines()
        {
            // Freight is included with the lines so callers see every financial line.
            return new UIPurchaseEventFinancialLineList(Lines, FreightLine);
        }

        UITerm IUICreditTerms.CreditTerms => CreditTerms;

        string IUICreditTerms.EventId => EventId;

        [MultiCurrencyAmountMapping(nameof(Amount))]
        decimal IUICreditTerms.TotalAmount => Amount.Value;

        DateTime IUICreditTerms.SaleDate => DateOccurred.Date;

        /// <summary>
        /// This throws when no card is set.
        /// </summary>
        string IUICreditTerms.CustomerName => Card.CardName;

        DateTime IUIPurchaseTerms.DiscountDate => BusinessObject.DiscountDate;

        IUIAmount IUIPurchaseTerms.DiscountAmount => BuildUIObject<IAmount, UIAmount>(BusinessObject.DiscountAmount);

        DateTime IUIPurchaseTerms.DueDate => BusinessObject.DueDate;

        [MultiCurrencyAmountMapping(nameof(Amount))]
        decimal IUIPurchaseTerms.MonthFinanceCharge => BalanceDue * Convert.ToDecimal(CreditTerms.BusinessObject.ChargeForLatePayment / 100.0d);

        /// <summary>
        /// Gets or sets the supplier tax code.
        /// </summary>
        /// <value>The supplier tax code.</value>
        [EnterPurchasesCloneTag(CloneTypes.All, int.MaxValue)]
        public UITaxCode SupplierTaxCode { get; set; }

        #region >> Validation Methods

        /// <summary>
        /// Gets a value indicating whether UI event meets saving requirements.
        /// </summary>
        /// <returns><c>true</c> if this instance can perform save; otherwise, <c>false</c>.</returns>
        public override bool CanPerformSave => IsDirty;

        /// <summary>
        /// Gets the object referenced by the mapping
        /// </summary>
        /// <param name="mapping">The mapping details</param>
        /// <returns>The target object</returns>
        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            // Mappings that target the freight line resolve to FreightLine, which is null when the
            // bill has no freight.
            if (mapping != null && mapping.MappedType == typeof(UIPurchaseEventFreightLine))
            {
                return FreightLine;
            }

            return base.GetObjectByMapping(mapping);
        }

        #endregion
        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();

            // When neither the lines nor the freight wrapper were built, the lazy getters build
            // them from the new business object later, so there is nothing to rewire.
            if (_lines is null && _freightLine is null)
            {
                return;
            }

            // The existing UI objects are pointed at the new business object instead of being
            // rebuilt, so references held by the screen stay valid.
            if (_lines != null)
            {
                Lines.InjectBusinessObjectList(BusinessObject.Lines);
            }

            _freightLine?.InjectBusinessObject(BusinessObject.Lines
                .SingleOrDefault(l => l is IPurchaseEventFreightLine));

            _creditTerm?.InjectBusinessObject(BusinessObject.CreditTerms);

            // Swapping in a new business object always counts as an unsaved change.
            IsDirty = true;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // The UIPurchaseEventFreightLine TaxCode setter checks validity.
            // This setter is invoked when this class is converted to a
            // foreign transaction. In such cases, the TaxCode must be
            // re-evaluated to ensure it is valid.
            if (propertyName == ObjectDescriber.GetName(() => ForeignCurrencyId))
            {
                InvokeUIPropertyChanged(ObjectDescriber.GetName(() => FreightTaxCode));
            }
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(
            List<IUIValidationResult> results,
            string wrappedPropertyName)
        {
            var additionalResults = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();
            // Only TaxCode validation gets the extra foreign freight check.
            if (wrappedPropertyName != "TaxCode")
            {
                return additionalResults;
            }
            // A foreign bill whose freight tax code uses a method not allowed for foreign
            // transactions is an error. It is reported against FreightTaxCode.
            if (ForeignCurrencyId.HasValue &&
                TaxCodeCalculationMethod.NotAllowedForForeignTransaction(FreightTaxCode?.BusinessObject.CalculationMethod))
                additionalResults.Add(
                    new UIValidationResult(
                        this,
                        ObjectDescriber.GetName(() => FreightTaxCode),
                        Severity.Error,
                        UIValidationCode.TaxCodeNotAllowedForForeignTransaction));
            return additionalResults;
        }

        #region Nested type: BillStatus

        /// <summary>
        /// Enumeration detailing the different states which a bill can exist in.
        /// </summary>
        public enum BillStatus
        {
            /// <summary>The Open status</summary>
            Open = 0,

            /// <summary>The Close status</summary>
            Close = 1
        }

        #endregion
    }
}
