/*
 * Wraps a sale event business object (an invoice) as a bindable view model for the enter-sales and
 * sales-register screens. Most state lives on BusinessObject, and the UI wrappers over it are
 * built lazily and cached in private fields: the line list, the freight line, the payment-schedule
 * binding list, the credit terms and the card lookups. OnBusinessObjectChanged and Cleanup discard
 * these caches when the object is replaced or disposed. Totals are computed in local and foreign
 * currency, and each "Proxy" property picks whichever matches the transaction currency. Hooks run
 * after the currency, exchange rate, tax mode or date changes, and push the new value into any
 * line wrappers already built.
 */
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
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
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
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UISaleEvent :
        UIBaseTransferEvent,
        IUIEntity<ISaleEvent>,
        IUIEnterSales,
        IUISalesRegister,
        IUICardAdressHelper,
        IUIBaseGetFinancialLines,
        IUISaleTerms,
        IUICreditTerms
    {
        /// <summary>
        /// Backing field for LocalizedTaxLabel. It stays null until a caller assigns the label, and
        /// TaxDrillDownText reads it.
        /// </summary>
        private string _localizedTaxLabel;

        #region Constructors
        /// <summary>
        /// The constructor only hands the event to the base class. No line, freight or lookup
        /// wrappers are created until their properties are first read.
        /// </summary>
        public UISaleEvent(ISaleEvent saleEvent)
        : base(saleEvent)
        {
        }
        #endregion

        #region Foreign Currency
        [DependsOn("ForeignCurrencyId")]
        public bool IsForeignCurrency => ForeignCurrencyId.HasValue;

        [DependsOn("ForeignCurrencyId")]
        public bool HideForForeignTransaction => !ForeignCurrencyId.HasValue;

        /// <summary>
        /// The currency picker shows in two cases. The first is when the company multi-currency
        /// preference is on and a customer card is set. The second is when an existing, non-new
        /// sale is already in a foreign currency, so such a sale still shows its currency even with
        /// the preference off.
        /// </summary>
        [DependsOn("Card")]
        public bool ShowCurrencySelection =>
            (Context.CompanyPreferences.UseMultiCurrency2 && BusinessObject.CardId.HasValue)
            || (!IsNew && IsForeignCurrency);

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public string LocalizedTaxLabel
        {
            get => _localizedTaxLabel;
            // Every assignment raises a change notification, even when the value is unchanged.
            set
            {
                _localizedTaxLabel = value;
                OnPropertyChanged(ObjectDescriber.GetName(() => LocalizedTaxLabel));
            }
        }

        #region Column/label captions

        [DependsOn("LocalizedTaxLabel", "ForeignCurrencyCode")]
        public string TaxDrillDownText => ModelUtils.GetForeignizedLabel(LocalizedTaxLabel, ForeignCurrencyCode, ":");

        /// <summary>
        /// The text is "Paid Today" only for a new sale that is not a reversal. Every other sale
        /// shows "Applied to Date". Either text is then suffixed with the foreign currency code.
        /// </summary>
        [DependsOn("ForeignCurrencyCode")]
        public string PaidTodayLabelText => ModelUtils.GetForeignizedLabel((IsNew && !IsReversal) ? "Paid Today" : "Applied to Date", ForeignCurrencyCode, ":");

        /// <summary>
        /// Local-amount captions carry the local currency code only on foreign sales, so a
        /// local-only sale shows a plain "Amount". The paired foreign captions always carry the
        /// foreign code. The Price and Total captions below follow the same pattern.
        /// </summary>
        [DependsOn("ForeignCurrencyCode")]
        public string ServiceAmountCaption => (IsForeignCurrency) ? ModelUtils.GetForeignizedLabel("Amount", LocalCurrencyCode) : "Amount";

        [DependsOn("ForeignCurrencyCode")]
        public string ServiceAmountForeignCaption => ModelUtils.GetForeignizedLabel("Amount", ForeignCurrencyCode);

        [DependsOn("ForeignCurrencyCode")]
        public string ItemPriceColumnCaption => (IsForeignCurrency) ? ModelUtils.GetForeignizedLabel("Price", LocalCurrencyCode) : "Price";

        [DependsOn("ForeignCurrencyCode")]
        public string ItemPriceForeignColumnCaption => ModelUtils.GetForeignizedLabel("Price", ForeignCurrencyCode);

        [DependsOn("ForeignCurrencyCode")]
        public string ItemTotalColumnCaption => (IsForeignCurrency) ? ModelUtils.GetForeignizedLabel("Total", LocalCurrencyCode) : "Total";

        [DependsOn("ForeignCurrencyCode")]
        public string ItemTotalForeignColumnCaption => ModelUtils.GetForeignizedLabel("Total", ForeignCurrencyCode);

        [DependsOn("ForeignCurrencyCode")]
        public string SubtotalLabel => ModelUtils.GetForeignizedLabel("Subtotal", ForeignCurrencyCode, ":");

        [DependsOn("ForeignCurrencyCode")]
        public string BalanceDueLabel => ModelUtils.GetForeignizedLabel("Balance Due", ForeignCurrencyCode, ":");

        [DependsOn("ForeignCurrencyCode")]
        public string FreightLabel => ModelUtils.GetForeignizedLabel("Freight", ForeignCurrencyCode, ":");

        [DependsOn("ForeignCurrencyCode")]
        public string TotalAmountLabel => ModelUtils.GetForeignizedLabel("Total Amount", ForeignCurrencyCode, ":");

        #endregion

        /// <summary>
        /// While IsCloning is set, a currency change leaves the line and freight amounts as they
        /// are. Otherwise each wrapper converts its own amounts based on whether the sale was local
        /// before and after the change.
        /// </summary>
        protected override void OnAfterCurrencyIdChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
            if (IsCloning)
                return;

            // Reading Lines builds the line wrappers if they do not exist yet, so the currency
            // change reaches lines that have not been shown.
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
        /// Foreign amounts are the source values, and local amounts are recomputed from them at the
        /// new rate. When the rate has been cleared the method returns early, so the local amounts
        /// keep their last values.
        /// </summary>
        protected override void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            if (Lines == null || !BusinessObject.CurrencyExchangeRate.HasValue)
                return;

            Lines.CalculateLocalAmountsFromForeignAmounts();

            if (FreightLine != null)
            {
                // Freight tax is recalculated before its local amount, so the conversion uses the
                // updated tax figures.
                FreightLine.CalculateTaxAmount();
                FreightLine.CalculateLocalAmountFromForeignAmount();
            }
        }

        /// <summary>
        /// A change of ForeignCurrencyId also re-raises FreightTaxCode. That makes the
        /// foreign-transaction tax-code check in ExtendUIValidationResults run again.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ObjectDescriber.GetName(() => ForeignCurrencyId))
            {
                InvokeUIPropertyChanged(ObjectDescriber.GetName(() => FreightTaxCode));
            }
        }
        #endregion

        /// <summary>
        /// The fields are used rather than the properties, so nothing is built just to be cleaned
        /// up. The AddingNew handler is detached before the binding list is dropped, and the base
        /// cleanup runs last.
        /// </summary>
        public override void Cleanup()
        {
            DetachPaymentScheduleBindingList();
            _paymentScheduleBindingList = null;
            _lines?.Cleanup();
            if (_creditTerm != null)
            {
                _creditTerm.Cleanup();
            }
            base.Cleanup();
        }

        #region IUIEntity<ISale>

        /// <summary>
        /// Hides the base BusinessObject with a sale-event-typed view. The `as` cast gives null if
        /// the base holds a different object type.
        /// </summary>
        public new ISaleEvent BusinessObject => base.BusinessObject as ISaleEvent;

        public void InjectBusinessObject(ISaleEvent businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion

        public void ValidateFreightTaxCode()
        {
            InvokeUIPropertyChanged(ObjectDescriber.GetName(() => FreightTaxCode));
        }

        /// <summary>
        /// The payment-schedule binding list wraps the old object's schedule list, so it is
        /// discarded and rebuilt from the new object on the next read. Lines are re-pointed only if
        /// they were already built; otherwise Lines builds them from the new object later. The
        /// freight wrapper is re-pointed with Single, which throws if the new object has zero
        /// freight lines or more than one.
        /// </summary>
        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();

            DetachPaymentScheduleBindingList();
            _paymentScheduleBindingList = null;

            if (_lines == null) return;
            Lines.InjectBusinessObjectList(BusinessObject.Lines);
            if (_freightLine != null)
                _freightLine.InjectBusinessObject(BusinessObject.Lines.OfType<ISaleEventFreightLine>().Single());
        }

        #region Validation & Rollback

        /// <summary>
        /// Adds sale-specific results to the base validation. The due-date check runs when
        /// PaymentSchedules is validated. The freight checks run only for the name "TaxCode", which
        /// is the name the FreightTaxCode setter raises.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(
          List<IUIValidationResult> results,
          string wrappedPropertyName)
        {
            var resultsList = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();

            if (wrappedPropertyName == nameof(PaymentSchedules) && CheckPaymentScheduleDueDateInvalid())
            {
                resultsList.Add(new UIValidationResult(this, nameof(PaymentSchedules), Severity.Error, UIValidationCode.PaymentScheduleDueDateInvalid, null));
            }

            if (wrappedPropertyName != "TaxCode")
            {
                return resultsList;
            }

            // A foreign-currency sale whose freight tax code uses a calculation method not allowed
            // on foreign transactions gets an error against FreightTaxCode.
            if (ForeignCurrencyId.HasValue &&
                TaxCodeCalculationMethod.NotAllowedForForeignTransaction(FreightTaxCode?.BusinessObject.CalculationMethod))
            {
                resultsList.Add(new UIValidationResult(
                                                        this,
                                                        ObjectDescriber.GetName(() => FreightTaxCode),
                                                        Severity.Error,
                                                        UIValidationCode.FreightTaxCodeNotSupportedForForeignTransaction,
                                                        null
                                                      )
                              );
            }

            // A warning is added when all of these hold: the payment method is PayPal, surcharge
            // is allowed (an unset value counts as allowed), freight tax is positive, and the
            // freight code is consolidated with every child code of GST type. All() is true for a
            // consolidated code with no children.
            if (OnlinePaymentMethod == (int)OnlinePaymentMethodType.PayPal
                && CanApplySurcharge.GetValueOrDefault(true)
                && FreightLine?.TaxTransaction?.TotalAmount?.Value > 0
                && FreightTaxCode?.CodeType == TaxCodeType.Consolidated
                && FreightTaxCode.BusinessObject != null
                && FreightTaxCode.BusinessObject.ChildrenCalculationCollection.All(code => code.CodeType == TaxCodeType.Gst))
            {
                resultsList.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => FreightTaxCode), Severity.Warning, UIValidationCode.FreightTaxCodeNotSupportedForSurcharge, null));
            }

            return resultsList;
        }

        #endregion

        #region Enter Sales Properties
        /// <summary>
        /// Null until Lines is first read. MakeFreightLine resets it to null so that the next read
        /// rebuilds the list with the freight line placed last.
        /// </summary>
        private UISaleEventLineList _lines;

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public LayoutType EnterSalesLayoutType
        {
            get
            {
                // A stored "Layout" property always wins. Only when it is missing does the getter
                // infer the layout from the lines.
                PropertyObject layoutProperty;
                if (BusinessObject.Properties.TryGetValue("Layout", out layoutProperty) && layoutProperty != null)
                {
                    return (LayoutType)layoutProperty.ToIntOrDefault();
                }

                // Else, just do an assessment of lines...
                if (Lines.OfType<UISaleEventTimeBillingLine>().Any())
                {
                    return LayoutType.Service;
                }

                if (Lines.OfType<UISaleEventItemLine>().Any())
                {
                    return LayoutType.Item;
                }

                var firstFinancialLine = (UISaleEventFinancialLine)Lines.OfType<IUIFinancialLine>().FirstOrDefault();
                // No financial lines at all gives NotSpecified.
                if (firstFinancialLine == null) return LayoutType.NotSpecified;

                if (firstFinancialLine.BusinessObject is ISaleEventMiscellaneousLine)
                {
                    return LayoutType.Miscellaneous;
                }
                if (firstFinancialLine.BusinessObject is ISaleEventProfessionalLine)
                {
                    return LayoutType.Professional;
                }

                return LayoutType.NotSpecified;
            }

            // The setter updates the line list and stores the value under "Layout", overwriting
            // any existing entry. After that, the getter returns the stored value and no longer
            // infers it.
            set
            {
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

        /// <summary>
        /// Returns a new list each call, so adding to or removing from it does not change Lines.
        /// </summary>
        public IList<IUIEnterSalesLineBase> GetLines()
        {
            return Lines.OfType<IUIEnterSalesLineBase>().ToList();
        }

        public IUIEnterSalesLineBase GetFreightLine()
        {
            return FreightLine;
        }

        public UISaleEventLineList Lines
        {
            get
            {
                // On first read, the single freight line is moved to the end of the business line
                // list. SingleOrDefault throws if there is more than one. Each line is then
                // wrapped, and the wrappers are set up by kind: financial lines get the date, tax
                // mode, foreign flag and rate (1 when there is no rate); item and time-billing
                // lines then run their own setup. Finally the layout is computed and the change
                // handler is attached.
                if (_lines == null)
                {
                    var freightLine = BusinessObject.Lines.OfType<ISaleEventFreightLine>().SingleOrDefault();
                    // For example, business lines [freight, item, misc] become [item, misc,
                    // freight]. A list whose freight line is already last is not touched.
                    if (freightLine != null && BusinessObject.Lines.Last() != freightLine)
                    {
                        BusinessObject.Lines.Remove(freightLine);
                        BusinessObject.Lines.Add(freightLine);
                    }

                    _lines = BuildUIObject<ISaleEventLineBase, UISaleEventLineList>(BusinessObject.Lines);
                    _lines.InjectParentUIEvent(this);

                    _lines.Where(x => x is UISaleEventFinancialLine)
                          .Cast<UISaleEventFinancialLine>()
                          .ForEach(
                            x => x.SetupFinancialLine(
                                                       DateOccurred.Date,
                                                       IsTaxExclusive,
                                                       x.BusinessObject,
                                                       BusinessObject.ForeignCurrencyId.HasValue,
                                                       BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1)
                                                     )
                          );
                    _lines.Where(x => x is UISaleEventItemLine)
                          .Cast<UISaleEventItemLine>()
                          .ForEach(x => x.SetupItemLine());

                    _lines.Where(x => x is UISaleEventTimeBillingLine)
                          .Cast<UISaleEventTimeBillingLine>()
                          .ForEach(x => x.SetupTimeBillingLine());

                    // _lines is already assigned here, so EnterSalesLayoutType can read Lines
                    // without starting a second build.
                    _lines.LayoutType = EnterSalesLayoutType;
                    _lines.ListChanged += _lines_ListChanged;
                }
                return _lines;
            }
        }

        /// <summary>
        /// Keeps new line wrappers attached to this event and marks the sale dirty when lines are
        /// added or deleted.
        /// </summary>
        void _lines_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // If the reported index is past the end of _lines, the sender's items are compared
                // by reference against _lines, and any financial line wrapper not found is added.
                // For example, with Count 3 and NewIndex 3, 3 < 4 triggers this sync.
                if (_lines.Count < e.NewIndex + 1)
                {
                    var binding = sender as IBindingList;

                    if (binding != null)
                    {
                        foreach (var item in binding)
                        {
                            bool found = false;
                            foreach (UISaleEventLineBase local in _lines)
                            {
                                // The object cast makes this a reference comparison, so an equal
                                // but distinct wrapper still counts as missing.
                                if ((object)local == item)
                                {
                                    found = true;
                                }
                            }
                            if (!found)
                            {
                                var newItem = item as UISaleEventFinancialLine;
                                if (newItem != null)
                                {
                                    _lines.Add(newItem);
                                }
                            }
                        }
                    }
                }

                // A newly added financial line takes the event as its parent and copies the
                // current date and tax mode. Sub-total lines only mark the sale dirty.
                var financialLine = _lines[e.NewIndex] as UISaleEventFinancialLine;
                if (financialLine != null)
                {
                    financialLine.InjectParentUIEvent(this);
                    financialLine.DateOccurred = DateOccurred;
                    financialLine.IsTaxExclusive = IsTaxExclusive;
                    IsDirty = true;
                }
                else if (_lines[e.NewIndex] is UISaleEventSubTotalLine)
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
        /// For local sales, this is the sum of the financial line amounts. For foreign sales it is
        /// derived from the foreign subtotal so that local and foreign stay consistent. For
        /// example, a foreign subtotal of 150.00 at rate 1.5 gives 100.00, rounded to
        /// local-currency precision.
        /// </summary>
        [MultiCurrencyAmountMapping("Amount")]
        public decimal SubTotal
        {
            get
            {
                if (!IsForeignCurrency)
                {
                    return Lines.OfType<UISaleEventFinancialLine>().Sum(line => line.Amount);
                }

                //an exchange rate must be present due to the IsForeignCurrency check
                return (SubTotalForeign / CurrencyExchangeRate.GetValueOrDefault(1)).RoundLocalCurrency();
            }
        }

        public decimal SubTotalForeign => Lines.OfType<UISaleEventFinancialLine>().Sum(line => line.AmountForeign);

        /// <summary>
        /// This and the other Proxy properties return the foreign figure on foreign sales and the
        /// local figure otherwise. One binding therefore shows the amount in the transaction
        /// currency.
        /// </summary>
        public decimal SubTotalProxy => IsForeignCurrency ? SubTotalForeign : SubTotal;

        [MultiCurrencyAmountMapping("Amount")]
        public decimal TaxTotal
        {
            get
            {
                // The local tax total is summed directly from the lines, unlike SubTotal, which is
                // derived from foreign amounts on foreign sales. Freight tax is added only when a
                // freight line exists.
                decimal total = Lines.OfType<UISaleEventFinancialLine>().Sum(y => y.TaxAmount);

                if (FreightLine != null)
                {
                    total += FreightLine.TaxAmount;
                }

                return total;
            }
        }

        [MultiCurrencyAmountMapping("AmountForeign")]
        public decimal TaxTotalForeign
        {
            get
            {
                var total = Lines.OfType<UISaleEventFinancialLine>().Sum(y => y.TaxAmountForeign);

                if (FreightLine != null)
                {
                    total += FreightLine.TaxAmountForeign;
                }

                return total;
            }
        }

        public decimal TaxTotalProxy => IsForeignCurrency ? TaxTotalForeign : TaxTotal;

        [MultiCurrencyAmountMapping("Amount")]
        public IUIAmount Amount
        {
            get
            {
                // A new summary amount is built on every read. It keeps the base amount's currency
                // and rate, and adds TaxTotal to both the value and the local value. For example,
                // a base value of 200.00 plus tax of 20.00 gives 220.00.
                var uIAmount = this.BuildUIObject<IAmount, UISummaryAmount>();
                uIAmount.SetInitialValues(base.Amount.ForeignCurrency, base.Amount.CurrencyExchangeRate, base.Amount.Value + TaxTotal, base.Amount.ValueInLocalCurrency + TaxTotal);
                return uIAmount;
            }
        }

        public decimal? AmountProxy => IsForeignCurrency ? AmountForeign : Amount.Value;

        [MultiCurrencyAmountMapping("Amount")]
        [DependsOn("AmountForeign", "CurrencyExchangeRate")]
        public string AmountString
        {
            // Shows the local equivalent of the foreign total as "= amount code". The foreign
            // total is divided by the rate (1 when missing), rounded to two places away from zero,
            // and formatted N2 with the company's local currency code. For example, 100.00 at rate
            // 0.8 gives 125.00. Without a Context the result is an empty string.
            get
            {
                if (Context == null)
                {
                    return string.Empty;
                }
                var amountForeign = AmountForeign.GetValueOrDefault();
                var amountLocal = Math.Round(
                                              amountForeign / CurrencyExchangeRate.GetValueOrDefault(1),
                                              2,
                                              MidpointRounding.AwayFromZero
                                            );
                return $"= {amountLocal:N2} {Context.CompanySettings.LocalCurrencyFormat.CurrencyCode}";
            }
        }

        /// <summary>
        /// A missing business foreign amount counts as 0 before foreign tax is added, so this
        /// property always has a value even though its type is nullable.
        /// </summary>
        public decimal? AmountForeign => BusinessObject.AmountForeign.GetValueOrDefault() + TaxTotalForeign;

        /// <summary>
        /// On a local sale, the balance is the tax-inclusive Amount minus PaidToDate; for example,
        /// 220.00 - 100.00 = 120.00. On a foreign sale, it is the foreign balance divided by the
        /// rate and rounded to local precision.
        /// </summary>
        [MultiCurrencyAmountMapping("Amount")]
        public virtual decimal BalanceDue =>
            IsForeignCurrency ? (BalanceDueForeign.GetValueOrDefault() / CurrencyExchangeRate.GetValueOrDefault(1)).RoundLocalCurrency()
                              : Amount.Value - PaidToDate.Value;

        /// <summary>
        /// Null on local sales, so BalanceDueProxy and CreditAmountForeign are null there too.
        /// </summary>
        public virtual decimal? BalanceDueForeign => IsForeignCurrency ? AmountForeign - PaidToDateForeign : (decimal?)null;

        public decimal? BalanceDueProxy => IsForeignCurrency ? BalanceDueForeign : BalanceDue;

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public string Address
        {
            get { return ((IVoucher)BusinessObject).Address; }
            set { ((IVoucher)BusinessObject).Address = value; }
        }

        [BusinessEntityPropertyMapping("ReferenceForCard"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public string CustomerPurchaseOrderIdentifier
        {
            // A null reference is read back as an empty string. The value is stored in the
            // voucher's ReferenceForCard.
            get { return ((IVoucher)BusinessObject).ReferenceForCard ?? string.Empty; }
            set { ((IVoucher)BusinessObject).ReferenceForCard = value; }
        }

        [BusinessEntityPropertyMapping("OnlinePaymentMethod"), EnterSalesCloneTag(CloneTypes.Event, int.MaxValue)]
        public int? OnlinePaymentMethod
        {
            get => BusinessObject.OnlinePaymentMethod;
            set
            {
                // Setting the same value does nothing, so no schedules are cleared and no
                // validation is raised.
                if (BusinessObject.OnlinePaymentMethod == value)
                {
                    return;
                }

                BusinessObject.OnlinePaymentMethod = value;
                // Clearing the payment method or setting it to None empties the payment schedules
                // through the binding list, which also empties the wrapped business list. Freight
                // validation is re-raised because the surcharge warning depends on PayPal being
                // the method.
                if (!value.HasValue || value == (int)OnlinePaymentMethodType.None)
                {
                    PaymentSchedules.Clear();
                }

                ValidateFreightTaxCode();
            }
        }

        [BusinessEntityPropertyMapping("CanApplySurcharge"), EnterSalesCloneTag(CloneTypes.Event, int.MaxValue)]
        public bool? CanApplySurcharge
        {
            get => BusinessObject.CanApplySurcharge;
            set
            {
                // The equality guard skips the notifications when the value does not change. A
                // real change raises this property and then re-runs the freight surcharge check.
                if (BusinessObject.CanApplySurcharge == value)
                {
                    return;
                }
                BusinessObject.CanApplySurcharge = value;
                InvokeUIPropertyChanged(ObjectDescriber.GetName(() => CanApplySurcharge));
                ValidateFreightTaxCode();
            }
        }

        [BusinessEntityPropertyMapping("CanApplyBPay"), EnterSalesCloneTag(CloneTypes.Event, int.MaxValue)]
        public bool? CanApplyBPay
        {
            get => BusinessObject.CanApplyBPay;
            set
            {
                // Same guard as CanApplySurcharge, but BPay has no part in freight validation, so
                // only this property is raised.
                if (BusinessObject.CanApplyBPay == value)
                {
                    return;
                }
                BusinessObject.CanApplyBPay = value;
                InvokeUIPropertyChanged(ObjectDescriber.GetName(() => CanApplyBPay));
            }
        }

        /// <summary>
        /// Binding view over BusinessObject.PaymentSchedules. It is created on first read of
        /// PaymentSchedules. Whenever the underlying schedules are replaced or the business object
        /// changes, it is detached and set to null.
        /// </summary>
        private BindingList<IInvoicePaymentSchedule> _paymentScheduleBindingList;

        [BusinessEntityPropertyMapping("PaymentSchedules"), EnterSalesCloneTag(CloneTypes.Event, int.MaxValue)]
        public IList<IInvoicePaymentSchedule> PaymentSchedules
        {
            get
            {
                if (_paymentScheduleBindingList == null)
                {
                    // A BindingList built from an existing IList wraps that list instead of
                    // copying it, so edits made through the binding reach the business object
                    // directly.
                    _paymentScheduleBindingList = new BindingList<IInvoicePaymentSchedule>(BusinessObject.PaymentSchedules);
                    _paymentScheduleBindingList.AddingNew += PaymentScheduleBindingList_AddingNew;
                }
                return _paymentScheduleBindingList;
            }
        }

        /// <summary>
        /// Supplies each row added through the binding list with a schedule from the sale event
        /// service, in place of a default-constructed object.
        /// </summary>
        private void PaymentScheduleBindingList_AddingNew(object sender, AddingNewEventArgs e)
        {
            var eventService = Context.CreateService<ISaleEventService>(false);
            e.NewObject = eventService.GetNewPaymentSchedule();
        }

        private void DetachPaymentScheduleBindingList()
        {
            // Does nothing when no binding list has been built.
            if (_paymentScheduleBindingList == null) return;
            _paymentScheduleBindingList.AddingNew -= PaymentScheduleBindingList_AddingNew;
        }

        [DependsOn("PaymentSchedules")]
        public bool HasPaymentSchedule => PaymentSchedules != null && PaymentSchedules.Count > 0;

        [DependsOn("HasPaymentSchedule")]
        public string PaymentScheduleActionText => HasPaymentSchedule ? "Edit payment schedule" : "Add payment schedule";

        [DependsOn("HasPaymentSchedule")]
        public bool IsPaymentScheduleExpanded => HasPaymentSchedule;

        public void ReplacePaymentSchedules(IList<IInvoicePaymentSchedule> newSchedules)
        {
            // The new schedules are copied into the existing business list instance. The cached
            // binding list is then dropped so the next read wraps the updated list, and the
            // schedule-related properties are raised so the panel text and expansion refresh.
            BusinessObject.PaymentSchedules.Clear();
            foreach (var s in newSchedules)
            {
                BusinessObject.PaymentSchedules.Add(s);
            }
            DetachPaymentScheduleBindingList();
            _paymentScheduleBindingList = null;
            InvokeBindingPropertyChanged("PaymentSchedules");
            OnPropertyChanged("HasPaymentSchedule");
            OnPropertyChanged("PaymentScheduleActionText");
            OnPropertyChanged("IsPaymentScheduleExpanded");
        }

        public void ClearPaymentSchedules()
        {
            var existing = BusinessObject.PaymentSchedules;
            // With nothing to clear, the method returns before raising any notifications.
            if (existing == null || existing.Count == 0) return;
            BusinessObject.PaymentSchedules.Clear();
            DetachPaymentScheduleBindingList();
            _paymentScheduleBindingList = null;
            InvokeBindingPropertyChanged("PaymentSchedules");
            OnPropertyChanged("HasPaymentSchedule");
            OnPropertyChanged("PaymentScheduleActionText");
            OnPropertyChanged("IsPaymentScheduleExpanded");
        }

        /// <summary>
        /// Compares the local-currency invoice total (amount plus effective tax) with the sum of
        /// the schedules' receivable amounts, both rounded. For example, 100.00 + 10.00 = 110.00
        /// against 55.00 + 54.99 = 109.99 reports a mismatch. Having no schedules never counts as a
        /// mismatch.
        /// </summary>
        public bool CheckPaymentScheduleAmountMismatch()
        {
            var schedules = BusinessObject.PaymentSchedules;
            if (schedules == null || schedules.Count == 0) return false;
            var invoiceTotal = BusinessObject.Amount.ValueInLocalCurrency + BusinessObject.EffectiveTaxAmount.ValueInLocalCurrency;
            var scheduleTotal = schedules.Sum(s => s.ReceivableAmount);
            return invoiceTotal.RoundLocalCurrency() != scheduleTotal.RoundLocalCurrency();
        }

        public bool CheckPaymentScheduleDueDateInvalid()
        {
            var schedules = BusinessObject.PaymentSchedules;
            if (schedules == null || schedules.Count == 0) return false;
            DateTime? previousDueDate = null;
            // Taken in installment order, due dates must strictly increase. Schedules without a
            // date are skipped and do not reset the previous date. For example, installment 1 on
            // day 10, installment 2 with no date and installment 3 on day 10 is invalid, because
            // equal dates count as out of order.
            foreach (var schedule in schedules.OrderBy(s => s.InstallmentNumber))
            {
                if (!schedule.DueDate.HasValue) continue;
                if (previousDueDate.HasValue && schedule.DueDate.Value <= previousDueDate.Value)
                {
                    return true;
                }
                previousDueDate = schedule.DueDate;
            }
            return false;
        }

        private UICardLookup _salesPerson;
        [BusinessEntityPropertyMapping("SalesPersonId"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UICardLookup SalesPerson
        {
            get
            {
                // The lookup is built once from SalesPersonId and then cached. It stays null while
                // no id is set. Later changes to the id made directly on the business object do
                // not refresh the cached lookup.
                if (_salesPerson == null)
                {
                    if (BusinessObject.SalesPersonId.HasValue)
                    {
                        _salesPerson = BuildLookup<UICardLookup, ICardLookup>(BusinessObject.SalesPersonId);
                    }
                }
                return _salesPerson;
            }
            set
            {
                // The setter caches the given lookup and writes its id, or clears the id when
                // given null.
                _salesPerson = value;
                if (value != null)
                {
                    BusinessObject.SalesPersonId = value.Id;
                }
                else
                {
                    BusinessObject.SalesPersonId = null;
                }
            }
        }

        private UIReferralSourceLookup _referralSource;
        [BusinessEntityPropertyMapping("ReferralSourceId"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UIReferralSourceLookup ReferralSource
        {
            get
            {
                // Lazy and cached in the same way as SalesPerson: built from ReferralSourceId and
                // null when there is no id.
                if (_referralSource == null)
                {
                    if (BusinessObject.ReferralSourceId.HasValue)
                    {
                        _referralSource = BuildLookup<UIReferralSourceLookup, IReferralSourceLookup>(BusinessObject.ReferralSourceId);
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

        public enum InvoiceStatus
        {
            Open,
            Close
        };

        /// <summary>
        /// Mirrors the business object's overpaid flag, the same flag that makes Status read
        /// "Credit".
        /// </summary>
        public bool IsCredit => BusinessObject.IsOverpaid;

        [BusinessEntityPropertyMapping("DocumentActionIntended"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UIDocumentAction DeliveryStatus
        {
            // Converted in both directions on every access; nothing is cached.
            get { return UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(BusinessObject.DocumentActionIntended); }
            set { BusinessObject.DocumentActionIntended = UIDocumentActionMethods.ConvertUIDocumentActionToDocumentAction(value); }
        }

        private UIShippingMethodLookup _shippingMethod;

        [BusinessEntityPropertyMapping("ShippingMethodId"), EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UIShippingMethodLookup ShippingMethod
        {
            get
            {
                // Lazy and cached in the same way as SalesPerson, built from ShippingMethodId.
                if (_shippingMethod == null)
                {
                    if (BusinessObject.ShippingMethodId.HasValue)
                    {
                        _shippingMethod = BuildLookup<UIShippingMethodLookup, IShippingMethodLookup>(BusinessObject.ShippingMethodId);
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

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public string EventId
        {
            // Re-exposes the base EventId so that it can carry the clone tag.
            get { return base.EventId; }
            set { base.EventId = value; }
        }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public string Comment
        {
            get { return ((IVoucher)BusinessObject).Comment ?? string.Empty; }
            set { ((IVoucher)BusinessObject).Comment = value; }
        }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public int? ActivitySlipTransactionId => BusinessObject.ActivitySlipTransactionId;

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public DateTime? PromisedDate { get { return ((IVoucher)BusinessObject).PromisedDate; } set { ((IVoucher)BusinessObject).PromisedDate = value; } }

        /// <summary>
        /// An object-typed view of PromisedDate for bindings. The setter's cast accepts null or a
        /// boxed DateTime; any other value throws InvalidCastException.
        /// </summary>
        public object PromisedDateBinding
        {
            get
            {
                return ((IVoucher)BusinessObject).PromisedDate;
            }
            set
            {
                ((IVoucher)BusinessObject).PromisedDate = (DateTime?)value;
            }
        }

        public string Status
        {
            get
            {
                // Overpayment takes precedence over the open/closed state.
                if (BusinessObject.IsOverpaid)
                {
                    return "Credit";
                }

                return BusinessObject.IsOpen ? Languages.Enum_InvoiceStatus_Open : Languages.Enum_InvoiceStatus_Close;
            }
        }

        public IUIAmount PaidToDate
        {
            // A new wrapper is built on every read, so it always reflects the business object's
            // current PaidToDate.
            get { return BuildUIObject<IAmount, UIAmount>(((IEventVoucher)BusinessObject).PaidToDate); }
        }

        public decimal PaidToDateForeign => ((IEventVoucher)BusinessObject).PaidToDateForeign;

        public decimal PaidToDateProxy => IsForeignCurrency ? PaidToDateForeign : PaidToDate.Value;

        /// <summary>
        /// Gives an empty string rather than failing when no card is selected.
        /// </summary>
        public string CustomerName => Card == null ? string.Empty : Card.CardName;

        private UITerm _creditTerm;

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UITerm CreditTerms
        {
            // The getter builds the wrapper once. The setter copies five term fields from the
            // given term into the existing business terms, so both the business terms object and
            // the cached wrapper stay the same instances. A null value is ignored.
            get => _creditTerm ?? (_creditTerm = BuildUIObject<ITerm, UITerm>(BusinessObject.CreditTerms));
            set
            {
                if (value == null) return;

                BusinessObject.CreditTerms.PaymentType = value.BusinessObject.PaymentType;
                BusinessObject.CreditTerms.ChargeForLatePayment = value.BusinessObject.ChargeForLatePayment;
                BusinessObject.CreditTerms.DiscountForEarlyPayment = value.BusinessObject.DiscountForEarlyPayment;
                BusinessObject.CreditTerms.NumberOfDaysForBalanceDue = value.BusinessObject.NumberOfDaysForBalanceDue;
                BusinessObject.CreditTerms.NumberOfDaysForDiscount = value.BusinessObject.NumberOfDaysForDiscount;
            }
        }

        /// <summary>
        /// Null when the sale has no freight line or it has not been read yet. RemoveFreightLine
        /// and MakeFreightLine reset or rebuild it.
        /// </summary>
        private UISaleEventFreightLine _freightLine;

        /// <summary>
        /// The remembered freight tax code. It is reapplied to the freight line each time Freight
        /// or FreightForeign is set. It is seeded from the line's own code when the freight wrapper
        /// is first built, unless a code was already chosen through FreightTaxCode.
        /// </summary>
        private UITaxCode _freightTaxCode;

        public UISaleEventFreightLine FreightLine
        {
            get
            {
                if (_freightLine == null)
                {
                    // Finds the single freight line; SingleOrDefault throws if there is more than
                    // one. The wrapper is set up with the same date, tax mode, currency flag and
                    // rate (defaulting to 1) as the other financial lines.
                    var freightLine = BusinessObject.Lines.SingleOrDefault(x => x is ISaleEventFreightLine);
                    if (freightLine != null)
                    {
                        _freightLine = BuildUIObject<ISaleEventFreightLine, UISaleEventFreightLine>(freightLine as ISaleEventFreightLine);
                        _freightLine.SetupFinancialLine(
                                                         DateOccurred.Date,
                                                         IsTaxExclusive,
                                                         freightLine as ISaleEventFinancialLine,
                                                         BusinessObject.ForeignCurrencyId.HasValue,
                                                         BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1)
                                                       );
                        _freightLine.InjectParentUIEvent(this);
                        _freightTaxCode = _freightTaxCode ?? _freightLine.TaxCode;
                    }
                }
                return _freightLine;
            }
        }

        public bool CanReverse => true;

        /// <summary>
        /// Removes the freight line from the business lines and clears both the cached wrapper and
        /// the remembered tax code, so the next freight line starts without a code.
        /// </summary>
        public void RemoveFreightLine()
        {
            var f = BusinessObject.Lines.SingleOrDefault(
                                                          a => a is ISaleEventFreightLine
                                                        ) as ISaleEventFreightLine;
            if (f != null)
            {
                BusinessObject.Lines.Remove(f);
            }
            _freightLine = null;
            _freightTaxCode = null;
        }

        public void MakeFreightLine(ISaleEventFreightLine newFreightLine)
        {
            // Does nothing when a freight wrapper already exists.
            if (_freightLine == null)
            {
                var f = BusinessObject.Lines.SingleOrDefault(
                                                              a => a is ISaleEventFreightLine
                                                            ) as ISaleEventFreightLine;
                // When the sale has no freight line, the given line is used, or one is created by
                // the sale event service when none is given. It is appended to the business lines,
                // and _lines is reset so the list is rebuilt with freight last. The account comes
                // from the Freight default-account setting, and First throws if that setting is
                // absent.
                if (f == null)
                {
                    if (newFreightLine == null)
                    {
                        var service = Context.CreateService<ISaleEventService>(false);
                        newFreightLine = service.GetNewFreightLine();
                    }

                    _freightLine = BuildUIObject<ISaleEventFreightLine, UISaleEventFreightLine>(newFreightLine);

                    BusinessObject.Lines.Add(_freightLine.BusinessObject);

                    _lines = null;

                    _freightLine.InjectParentUIEvent(this);

                    _freightLine.SetDefaultAccount(
                                                    Context.DefaultAccounts.First(
                                                                                   a => a.SettingType == DefaultAccountSettingType.Freight
                                                                                 ).AccountId
                                                  );

                    _freightLine.SetupFinancialLine(
                                                     DateOccurred.Date,
                                                     IsTaxExclusive,
                                                     _freightLine.BusinessObject,
                                                     BusinessObject.ForeignCurrencyId.HasValue,
                                                     BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1)
                                                   );
                }
                else
                {
                    // When a freight line already exists in the business object, it is only
                    // wrapped and set up. Nothing is added to the business lines.
                    _freightLine = BuildUIObject<ISaleEventFreightLine, UISaleEventFreightLine>(f);
                    _freightLine.InjectParentUIEvent(this);
                    _lines?.InjectParentUIEvent(this);

                    _freightLine.SetupFinancialLine(
                                                     DateOccurred.Date,
                                                     IsTaxExclusive,
                                                     _freightLine.BusinessObject,
                                                     BusinessObject.ForeignCurrencyId.HasValue,
                                                     BusinessObject.CurrencyExchangeRate.GetValueOrDefault(1)
                                                   );
                }
                // An earlier choice made through FreightTaxCode is kept; only when there is none
                // does the line's own code become the remembered one.
                _freightTaxCode = _freightTaxCode ?? _freightLine.TaxCode;
            }
        }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping(typeof(UISaleEventFreightLine), "Amount", true)]
        [MultiCurrencyAmountMapping("Amount")]
        public decimal Freight
        {
            // Reads 0.00 when there is no freight line, and the setter then does nothing. Setting
            // the amount also reapplies the remembered tax code and raises "Amount" so the totals
            // refresh.
            get => FreightLine != null ? FreightLine.Amount : 0.00m;
            set
            {
                if (FreightLine != null)
                {
                    FreightLine.Amount = value;
                    FreightLine.TaxCode = _freightTaxCode;
                    InvokeUIPropertyChanged("Amount");
                }
            }
        }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping(typeof(UISaleEventFreightLine), "AmountForeign", true)]
        [MultiCurrencyAmountMapping(typeof(UISaleEventFreightLine), "AmountForeign")]
        public decimal FreightForeign
        {
            // Same as Freight, but for the foreign amount. No "Amount" notification is raised.
            get => FreightLine != null ? FreightLine.AmountForeign : 0.00m;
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

        public decimal FreightProxy
        {
            // Routes reads and writes to FreightForeign on foreign sales and to Freight otherwise.
            get => IsForeignCurrency ? FreightForeign : Freight;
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

        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            // Mappings declared against the freight line type resolve to the freight wrapper;
            // these are Freight, FreightForeign and FreightTaxCode. The field is returned, so the
            // result is null if the freight wrapper has not been built. All other mappings go to
            // the base.
            if (mapping != null && mapping.MappedType == typeof(UISaleEventFreightLine))
            {
                return _freightLine;
            }
            return base.GetObjectByMapping(mapping);
        }

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        [BusinessEntityPropertyMapping(typeof(UISaleEventFreightLine), "TaxCode", true)]
        public UITaxCode FreightTaxCode
        {
            // The getter reads the line's code, and is null without a freight line. The setter
            // remembers the value even when there is no line yet, and raises "TaxCode", the name
            // that triggers the freight checks in ExtendUIValidationResults.
            get => FreightLine != null ? FreightLine.TaxCode : null;
            set
            {
                _freightTaxCode = value;
                if (FreightLine != null)
                {
                    FreightLine.TaxCode = value;
                }

                InvokeUIPropertyChanged("TaxCode");
            }
        }

        #endregion

        #region SalesRegister IUI Props

        [MultiCurrencyAmountMapping("Amount")]
        public decimal CreditAmount => BalanceDue;

        public decimal? CreditAmountForeign => BalanceDueForeign;

        /// <summary>
        /// Always "Invoice"; DateClosed is always null.
        /// </summary>
        public string SaleType { get { return "Invoice"; } }

        public DateTime? DateClosed
        {
            get
            {
                return null;
            }
        }

        public int? CardId { get { return BusinessObject.CardId; } }

        public bool IsHistorical => BusinessObject.IsHistorical;

        #endregion

        #region PrintStatus IUIProperties

        public bool HasAttachedDocuments { get; set; }

        #endregion

        #region IUIPerformable

        public override bool CanPerformSave => true;

        #endregion

        /// <summary>
        /// While true, currency changes do not convert the line or freight amounts; see
        /// OnAfterCurrencyIdChanged.
        /// </summary>
        public virtual bool IsCloning { get; set; }

        protected override void OnAfterIsTaxInclusive()
        {
            // Only wrappers that already exist are updated. Wrappers built later read
            // IsTaxExclusive during their setup.
            _lines?.SetIsTaxExclusive(IsTaxExclusive);

            if (_freightLine != null)
            {
                _freightLine.IsTaxExclusive = IsTaxExclusive;
            }
        }

        protected override void OnAfterDateOccurred()
        {
            // As with the tax mode, only built wrappers are updated. DateOccurred is raised
            // afterwards, so dependents see the lines already dated.
            if (_lines != null)
            {
                _lines.SetDateOccurred(DateOccurred);
            }

            if (_freightLine != null)
            {
                _freightLine.DateOccurred = DateOccurred;
            }

            InvokeUIPropertyChanged(ObjectDescriber.GetName(() => DateOccurred));
        }

        #region Private

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public new UICardLookup Card
        {
            // Re-declared with new only to carry the clone tag; both accessors forward to the
            // base.
            get { return base.Card; }
            set { base.Card = value; }
        }

        /// <summary>
        /// The card whose addresses fill Address. It may differ from Card.
        /// </summary>
        private UICardLookup _cardForAddress;

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UICardLookup CardForAddress
        {
            get => _cardForAddress;
            // Choosing an address card different from the current Card sets _isCardForAddressSet.
            // Nothing in this class clears the flag afterwards.
            set
            {
                _cardForAddress = value;
                if (Card != null && _cardForAddress != null && Card.Id != _cardForAddress.Id)
                {
                    _isCardForAddressSet = true;
                }
            }
        }

        public void SetCardForAddress(UICardLookup card)
        {
            // Replaces the address card when none is set or the id differs, whatever the state of
            // _isCardForAddressSet.
            if (_cardForAddress == null || (_cardForAddress != null && _cardForAddress.Id != card.Id))
            {
                _cardForAddress = card;
            }
        }

        public void SetCardForAddress(UICardLookup card, bool cardChange)
        {
            // Keeps a separately chosen address card unless cardChange is true. This lets a change
            // of customer override it.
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
            // Uses the address card when one is set and falls back to Card otherwise. The index
            // selects which of that card's addresses is formatted. With neither card, Address
            // becomes an empty string.
            if (_cardForAddress != null)
            {
                Address = AddressFormatter.GetCardFullAddressByIndex(Context, _cardForAddress.Id, index);
            }
            else
            {
                Address = Card == null ? "" : AddressFormatter.GetCardFullAddressByIndex(Context, Card.Id, index);
            }
        }

        private ICustomerSellingDetailsLookup _customerSellingDetails;

        public ICustomerSellingDetailsLookup CustomerSellingDetails
        {
            get
            {
                // The details are cached per card and fetched again, with refresh, whenever
                // Card.Id differs from the cached id. A failed lookup throws a LookupDoesNotExist
                // UI exception.
                if (_customerSellingDetails == null || _customerSellingDetails.Id != Card.Id)
                {
                    if (!Context.TryGetLookupObjectWithRefresh(Card.Id, out _customerSellingDetails))
                    {
                        throw new HuxleyUIException(UIExceptionCode.LookupDoesNotExist);
                    }
                }

                return _customerSellingDetails;
            }
        }

        #endregion

        #region IUI Methods

        internal void RecalculateAllTax()
        {
            // Line tax is recalculated first, then freight tax. TaxTotal and TaxTotalForeign sum
            // the results.
            if (Lines != null)
            {
                Lines.RecalculateAllTax();
                if (FreightLine != null) FreightLine.CalculateTaxAmount();
            }
        }

        public IEnumerable<IUIFinancialLine> GetFinancialLines()
        {
            // Returns a new list combining the lines and the freight line on each call.
            return new UISaleEventFinancialLineList(Lines, FreightLine);
        }

        #endregion

        #region IUICreditTerms

        UITerm IUICreditTerms.CreditTerms => CreditTerms;

        string IUICreditTerms.EventId => EventId;

        /// <summary>
        /// The credit-terms total is the tax-inclusive Amount, and the sale date drops the time
        /// part.
        /// </summary>
        [MultiCurrencyAmountMapping("Amount")]
        decimal IUICreditTerms.TotalAmount => Amount.Value;

        DateTime IUICreditTerms.SaleDate => DateOccurred.Date;

        string IUICreditTerms.CustomerName => Card.CardName;

        #endregion

        #region SetupCredit
        /// <summary>
        /// The discount date and the due date are read directly from the business object.
        /// </summary>
        public DateTime DiscountDate => BusinessObject.DiscountDate;

        public IUIAmount DiscountAmount => BuildUIObject<IAmount, UIAmount>(BusinessObject.DiscountAmount);

        public DateTime DueDate => BusinessObject.DueDate;

        /// <summary>
        /// The late-payment charge is a percentage of the balance due, worked out in double and
        /// converted back. For example, a balance of 120.00 at 1.5 gives 1.80. The result is not
        /// rounded.
        /// </summary>
        public decimal MonthFinanceCharge => BalanceDue * Convert.ToDecimal(CreditTerms.BusinessObject.ChargeForLatePayment / 100.0);

        [EnterSalesCloneTag(CloneTypes.All, int.MaxValue)]
        public UITaxCode CustomerTaxCode { get; set; }

        /// <summary>
        /// Set only by the CardForAddress setter. Once set, SetCardForAddress(card, cardChange)
        /// replaces the address card only when cardChange is true.
        /// </summary>
        bool _isCardForAddressSet;

        #endregion
    }
}
