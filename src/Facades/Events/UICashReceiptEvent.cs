/*
 * Wraps a cash receipt business event for the UI. It holds the received amount in local and
 * foreign currency, adds up tax and allocated amounts from the event's lines, and compares them to
 * get the out-of-balance figure. Payment details and the line list are built lazily on first read
 * and cached. Hooks from the base transfer event (currency, exchange rate, date, tax mode, account
 * and card changes) push those changes into the cached lines, payment details and received
 * amounts, so those caches stay in step with the injected business object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.DocumentLinks;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums.Entities;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.EventTemplates;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Common;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UICashReceiptEvent : UIBaseTransferEvent, IUIEntity<ICashReceiptEvent>, IUIBasePaymentDetail
    {
        #region Private Members

        /// <summary>
        /// Key in the business object's property bag that stores the undeposited-funds grouping
        /// choice, so the choice is kept on the object rather than in a field here.
        /// </summary>
        private const string GroupWithUnDepositedFundsPropertyKey = "GroupWithUndepositedFunds";
        /// <summary>
        /// Both caches belong to the current business object; OnBusinessObjectChanging clears them
        /// when a different object is injected.
        /// </summary>
        private UIPaymentMethod _paymentMethod;
        private UIPaymentDetails _paymentDetails;
        /// <summary>
        /// Stays null until Lines is first read, which lets the tax-mode and date hooks skip work
        /// when nothing has been built yet.
        /// </summary>
        private UICashReceiptEventLineList _lines;
        private string _localizedTaxLabel;
        /// <summary>
        /// Raw flag only; the public getter also requires a customer or supplier card.
        /// </summary>
        private bool _updateCustomerPaymentDetails;

        /// <summary>
        /// Resolved from Context on every read.
        /// </summary>
        private ICashReceiptEventTemplateService CashReceiptEventTemplateService => Context.CreateService<ICashReceiptEventTemplateService>();

        #endregion Private Members

        /// <summary>
        /// Lines are cleaned before the base object; the null check covers a list that was never
        /// built.
        /// </summary>
        public override void Cleanup()
        {
            _lines?.Cleanup();
            base.Cleanup();
        }

        /// <summary>
        /// Tri-state: null means the key was never stored. The setter stores null as false, so once
        /// any value is set the getter can no longer return null.
        /// </summary>
        public bool? UseGroupWithUndepositedFunds
        {
            get
            {
                if (BusinessObject.Properties.ContainsKey(GroupWithUnDepositedFundsPropertyKey))
                {
                    return BusinessObject.Properties[GroupWithUnDepositedFundsPropertyKey].ToBool();
                }
                return null;
            }
            set
            {
                var propertyValue = new PropertyObject(value.HasValue && value.Value);
                if (BusinessObject.Properties.ContainsKey(GroupWithUnDepositedFundsPropertyKey))
                {
                    BusinessObject.Properties[GroupWithUnDepositedFundsPropertyKey] = propertyValue;
                }
                else
                {
                    //Add the key if it is not present
                    BusinessObject.Properties.Add(GroupWithUnDepositedFundsPropertyKey, propertyValue);
                }
            }
        }

        public bool IsInEditTemplateMode
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor alternate with business object entity
        /// </summary>
        /// <param name="cashReceiptEvent"></param>
        public UICashReceiptEvent(ICashReceiptEvent cashReceiptEvent)
            : base(cashReceiptEvent)
        {
        }

        /// <summary>
        /// Hides the base property. The 'as' cast gives null if the injected object is not an
        /// ICashReceiptEvent.
        /// </summary>
        public new ICashReceiptEvent BusinessObject => base.BusinessObject as ICashReceiptEvent;

        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            // If the list was never built there is nothing to re-point; the Lines getter later
            // builds it from the new object.
            if (_lines == null)
            {
                return;
            }
            // Re-points the existing UI list at the new object's lines, so anything bound to Lines
            // keeps the same list instance.
            Lines.InjectBusinessObjectList(BusinessObject.Lines);
        }

        protected override void OnBusinessObjectChanging(IBusinessEventBase objectToInject)
        {
            base.OnBusinessObjectChanging(objectToInject);
            // Cached payment details and method belong to the outgoing object, so they are dropped
            // when another object is injected and rebuilt from it on next read.
            if (objectToInject != BusinessObject)
            {
                _paymentDetails = null;
                _paymentMethod = null;
            }
        }

        public void InjectBusinessObject(ICashReceiptEvent businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// A new summary amount is built on each read. Tax is added to both the value and its local
        /// equivalent, so a base value of 100 with line tax amounts summing to -15 shows as 115.
        /// </summary>
        public override IUIAmount Amount
        {
            get
            {
                var amount = BuildUIObject<IAmount, UISummaryAmount>(BusinessObject.Amount);
                amount.SetInitialValues(base.Amount.ForeignCurrency, base.Amount.CurrencyExchangeRate, base.Amount.Value + TotalTax, base.Amount.ValueInLocalCurrency + TotalTax);
                return amount;
            }
        }

        /// <summary>
        /// A missing foreign amount counts as zero before foreign tax is added.
        /// </summary>
        public decimal AmountForeign => (BusinessObject.AmountForeign ?? 0) + TotalTaxForeign;

        protected override void OnAfterCurrencyIdChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
            //call back on lines - to update rates 
            base.OnAfterCurrencyIdChanged(wasLocalCurrency, isLocalCurrency);

            if (Lines == null)
            {
                return;
            }
            Lines.OnCurrencyChanged(wasLocalCurrency, isLocalCurrency);
            // Moving from local to foreign keeps the entered figure as the foreign amount; the
            // opposite move keeps the foreign figure as the local amount.
            if (wasLocalCurrency && !isLocalCurrency)
            {
                ReceivedAmountForeign = ReceivedAmount;
            }
            if (!wasLocalCurrency & isLocalCurrency)
            {
                ReceivedAmount = ReceivedAmountForeign;
            }
        }

        protected override void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            base.OnAfterCurrencyExchangeRate(oldExchangeRate, newExchangeRate);

            if (Lines == null)
            {
                return;
            }
            // Foreign figures are the source here: both the line amounts and the received amount
            // are recomputed in local currency from the new rate.
            Lines.CalculateLocalAmountFromForeignAmount();
            CalculateLocalReceivedAmount();
        }

        #region PaymentMethod

        /// <summary>
        /// Reads the cached field rather than the property, so it returns empty text until payment
        /// details are loaded instead of triggering a load.
        /// </summary>
        public string PaymentMethodText => _paymentDetails == null || _paymentDetails.PaymentMethod == null ? string.Empty : _paymentDetails.PaymentMethod.Description;

        public bool DepositCheckState { get; set; }

        public UIPaymentMethod PaymentMethod
        {
            get
            {
                // If the details have no method, the cache stays null and the lookup is retried on
                // the next read.
                return _paymentMethod
                       ?? (_paymentMethod = PaymentDetails == null ? null : PaymentDetails.PaymentMethod);
            }
            set
            {
                // Writes to both the details and the cache so the two agree.
                if (PaymentDetails != null)
                {
                    PaymentDetails.PaymentMethod = value;
                }
                _paymentMethod = value;
            }
        }

        #endregion PaymentMethod

        #region PaymentStuff

        public decimal ReceivedAmount { get; set; }

        public decimal ReceivedAmountForeign { get; set; }

        /// <summary>
        /// Shows whichever figure matches the event's currency. Setting it in foreign currency also
        /// recomputes the local amount; setting it in local currency leaves the foreign figure
        /// untouched.
        /// </summary>
        public decimal ReceivedAmountProxy
        {
            get => IsForeignCurrency ? ReceivedAmountForeign : ReceivedAmount;

            set
            {
                if (IsForeignCurrency)
                {
                    ReceivedAmountForeign = value;
                    CalculateLocalReceivedAmount();
                }
                else
                    ReceivedAmount = value;
            }
        }

        private void CalculateLocalReceivedAmount()
        {
            var rAmountForeign = ReceivedAmountForeign;
            // Local amount is the foreign amount divided by the rate, rounded to 2 places away
            // from zero, with a missing rate treated as 1. For example, 100 at a rate of 0.8 gives
            // 125.00, and 10.005 at rate 1 gives 10.01.
            ReceivedAmount = Math.Round(rAmountForeign / (BusinessObject.CurrencyExchangeRate ?? 1), 2, MidpointRounding.AwayFromZero);
        }

        private IIntCashReceiptEventService CashReceiptService => Context.CreateService<IIntCashReceiptEventService>();

        [BusinessEntityPropertyMapping("PaymentBankingDetails")]
        public UIPaymentDetails PaymentDetails
        {
            get
            {
                if (_paymentDetails == null)
                {
                    // Fallback order is the business object's own details, then the container's
                    // details when opened through ReceiveMoneyContext, then fresh details from the
                    // service. The getter caches the fallback but does not write it back to the
                    // business object; only the setter does that.
                    var paymentDetails = BusinessObject.PaymentBankingDetails;

                    if (paymentDetails == null)
                    {
                        if (Context is ReceiveMoneyContext receiveMoneyContext)
                        {
                            //from Lookup
                            paymentDetails = receiveMoneyContext.GetContainerObject().PaymentDetails;
                        }
                    }

                    paymentDetails ??= CashReceiptService.GetNewPaymentDetails();
                    _paymentDetails = BuildUIObject<IPaymentDetails, UIPaymentDetails>(paymentDetails);
                }

                return _paymentDetails;
            }
            set
            {
                _paymentDetails = value;
                // Keeps the business object in step with the UI wrapper; null clears its banking
                // details.
                BusinessObject.PaymentBankingDetails = value == null ? null : value.BusinessObject;
            }
        }

        [BusinessEntityPropertyMapping("DateOccurredIs13Period")]
        [SecondaryValidationPropertyMapping("DateOccurred")]
        public bool Is13Period => BusinessObject.DateOccurredIs13Period;

        public UICashReceiptEventLineList Lines
        {
            get
            {
                if (_lines == null)
                {
                    _lines = BuildUIObject<ICashReceiptEventLineBase, UICashReceiptEventLineList>(BusinessObject.Lines);
                    _lines.InjectParentUIEvent(this);
                    // Each line is set up with the event's date, tax mode, foreign-currency flag
                    // and exchange rate, with the rate defaulting to 1.
                    _lines.ForEach(a => a.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, a.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate ?? 1));
                    // The subscription is attached once, together with the list build, so lines
                    // added later pick up the event's settings.
                    _lines.ListChanged += OnLinesListChanged;
                }

                return _lines;
            }
        }

        #endregion PaymentStuff

        [BusinessEntityPropertyMapping("DocumentActionIntended")]
        public UIDocumentAction ReceiptStatus
        {
            get => UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(BusinessObject.DocumentActionIntended);
            set => BusinessObject.DocumentActionIntended = UIDocumentActionMethods.ConvertUIDocumentActionToDocumentAction(value);
        }

        /// <summary>
        /// Only additions are handled. A new line gets the event date and tax mode, but not the
        /// currency setup that lines present at build time receive.
        /// </summary>
        private void OnLinesListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            if (e.ListChangedType != System.ComponentModel.ListChangedType.ItemAdded)
                return;

            var newLine = _lines[e.NewIndex];
            newLine.DateOccurred = BusinessObject.DateOccurred;
            newLine.IsTaxExclusive = IsTaxExclusive;
        }

        [MultiCurrencyAmountMapping(typeof(UITaxTransaction), "EffectiveTaxAmount")]
        public decimal TotalTax
        {
            get
            {
                var amount = default(decimal);
                // Line tax amounts are summed and the sign is flipped, so line tax of -10 and -5
                // gives a TotalTax of 15.
                Lines.ForEach(x => amount += x.TaxAmount);
                return -amount;
            }
        }

        /// <summary>
        /// Same sign flip as TotalTax, applied to the foreign tax amounts.
        /// </summary>
        public decimal TotalTaxForeign => -Lines.Sum(l => l.TaxAmountForeign);

        public decimal TotalTaxProxy => IsForeignCurrency ? TotalTaxForeign : TotalTax;

        [MultiCurrencyAmountMapping("Amount")]
        public decimal OutOfBalance => IsTaxExclusive ? ReceivedAmount - Amount.Value : ReceivedAmount - TotalAllocated;

        public decimal OutOfBalanceForeign => IsTaxExclusive ? ReceivedAmountForeign - AmountForeign : ReceivedAmountForeign - TotalAllocatedForeign;

        public decimal OutOfBalanceProxy => IsForeignCurrency ? OutOfBalanceForeign : OutOfBalance;

        public decimal TotalReceivedProxy => IsForeignCurrency ? ReceivedAmountForeign : ReceivedAmount;

        public string TotalReceivedWhenForeignLabel
        {
            get
            {
                if (Context == null)
                {
                    return string.Empty;
                }
                // Shows the local equivalent of a foreign receipt as "= 125.00" followed by the
                // local currency code; empty when there is no context.
                return string.Format("= {0:N2} {1}", ReceivedAmount, Context.CompanySettings.LocalCurrencyFormat.CurrencyCode);
            }
        }

        /// <summary>
        /// This is the tax-inclusive Amount, not ReceivedAmount.
        /// </summary>
        public decimal TotalReceived => Amount.Value;

        public decimal TotalAllocated => Lines.Sum(line => line.Amount);

        public decimal TotalAllocatedForeign => Lines.Sum(line => line.AmountForeign);

        public decimal TotalAllocatedProxy => IsForeignCurrency ? TotalAllocatedForeign : TotalAllocated;

        protected override void OnAccountChanged()
        {
            // Only a foreign-currency account whose currency differs from the event's causes a
            // switch, using that currency's manual rate. A local-currency account leaves the event
            // currency as it is.
            if (Account != null && Account.ForeignCurrencyId != null && Account.ForeignCurrencyId != ForeignCurrencyId)
            {
                ModelUtils.SetCurrency(this, Account.LinkedCurrency.Id, Account.LinkedCurrency.Code, Account.LinkedCurrency.BusinessObject.ManualExchangeRate);
            }
        }

        [DependsOn(new[] { "Account" })]
        public string BalanceFormated
        {
            get
            {
                if (Account != null)
                {
                    if (Account.ForeignCurrencyId != null)
                    {
                        // A foreign account shows its foreign balance as a plain number, with a
                        // missing balance shown as 0.00. Otherwise the local balance is shown in
                        // currency format, with zero used when there is no account or no balance.
                        return Account.CurrentBalanceForeign.GetValueOrDefault().ToString("N2");
                    }
                }
                return (Account == null || Account.CurrentBalance == null ? decimal.Zero : Account.CurrentBalance.Value).ToString("C2");
            }
        }

        public void InjectAccountBalance(IAccountBalance accountBalance)
        {
            // Requires Account to be set.
            Account.InjectCurrentBalance(accountBalance);
        }

        #region Foreign Currency

        [DependsOn(new[] { "ForeignCurrencyId" })]
        public bool IsForeignCurrency => ForeignCurrencyId != null;

        [DependsOn(new[] { "ForeignCurrencyCode" })]
        public string AmountReceivedLabel => ModelUtils.GetForeignizedLabel("Amount", ForeignCurrencyCode);

        [DependsOn(new[] { "ForeignCurrencyCode" })]
        public string TotalAllocatedLabel => ModelUtils.GetForeignizedLabel("Total Allocated", ForeignCurrencyCode);

        [DependsOn(new[] { "ForeignCurrencyCode" })]
        public string TotalReceivedLabel => ModelUtils.GetForeignizedLabel("Total Received", ForeignCurrencyCode);

        [DependsOn(new[] { "ForeignCurrencyCode" })]
        public string OutOfBalanceLabel => ModelUtils.GetForeignizedLabel("Out of Balance", ForeignCurrencyCode);

        [DependsOn(new[] { "ForeignCurrencyCode" })]
        public string AmountCaption => ModelUtils.GetForeignizedLabel("Amount", IsForeignCurrency ? Context.CompanySettings.LocalCurrencyFormat.CurrencyCode : null, "");

        [DependsOn(new[] { "ForeignCurrencyCode" })]
        public string AmountForeignCaption => ModelUtils.GetForeignizedLabel("Amount", ForeignCurrencyCode, "");

        [DependsOn(new[] { "Account" })]
        public string BalanceLabel => ModelUtils.GetForeignizedLabel("Balance", Account != null && Account.IsForeignCurrency ? Account.LinkedCurrency.Code : null);

        [DependsOn(new[] { "UseGroupWithUndepositedFunds" })]
        public bool ShowCurrencySelection
        {
            // Currency selection is shown when multi-currency is enabled, or for an existing event
            // that is already in foreign currency.
            get { return Context.CompanyPreferences.UseMultiCurrency2 || (!IsNew && IsForeignCurrency); }
        }

        [DependsOn(new[] { "Account" })]
        public bool CurrencySelectionIsReadOnly => !(Account != null) || Account.IsForeignCurrency || IsReversal || (!IsNew && !Context.CompanyPreferences.ChangeableTransactions);

        public string LocalizedTaxLabel
        {
            get => _localizedTaxLabel;
            set
            {
                _localizedTaxLabel = value;
                // Raising the change lets TaxLabel and TaxCaption refresh through their DependsOn
                // attributes.
                OnPropertyChanged(ObjectDescriber.GetName(() => LocalizedTaxLabel));
            }
        }

        [DependsOn(new[] { "LocalizedTaxLabel", "ForeignCurrencyCode" })]
        public string TaxLabel => ModelUtils.GetForeignizedLabel(LocalizedTaxLabel, ForeignCurrencyCode);

        [DependsOn(new[] { "LocalizedTaxLabel", "ForeignCurrencyCode" })]
        public string TaxCaption => LocalizedTaxLabel;

        #endregion Foreign Currency

        protected override void OnAfterIsTaxInclusive()
        {
            // Only a list that has already been built is updated; a later build reads the current
            // tax mode itself.
            _lines?.SetIsTaxExclusive(IsTaxExclusive);
        }

        protected override void OnAfterDateOccurred()
        {
            // Same pattern as the tax-mode hook: unbuilt lines take the date when they are
            // created.
            _lines?.SetDateOccurred(DateOccurred);
        }

        protected override void OnAfterCardChanged()
        {
            // A customer card supplies its payment details and a supplier card its refund details.
            // Details with a non-zero method id are adopted and FromCard is set. Otherwise new
            // details are used and the payment method already chosen is kept. Other card types
            // change nothing.
            var card = CardEntity;
            if (card == null)
            {
                return;
            }
            if (card.Type == CardType.Customer)
            {
                var customer = (ICustomer)card.BusinessObject;
                if (customer.PaymentDetails != null && customer.PaymentDetails.PaymentMethodId != 0)
                {
                    var customerPaymentDetail = new UIPaymentDetails(customer.PaymentDetails);
                    // Context and validator are set by hand because these details are built
                    // directly rather than through BuildUIObject.
                    customerPaymentDetail.SetContext(Context);
                    customerPaymentDetail.SetValidator(ValidationService);
                    FromCard = true;
                    PaymentDetails = customerPaymentDetail;
                    if (customerPaymentDetail.PaymentMethod != null)
                    {
                        _paymentMethod = customerPaymentDetail.PaymentMethod;
                    }
                }
                else
                {
                    var paymentDetails = new UIPaymentDetails(customer.PaymentDetails ?? CashReceiptService.GetNewPaymentDetails());
                    paymentDetails.SetContext(Context);
                    paymentDetails.SetValidator(ValidationService);
                    PaymentDetails = paymentDetails;
                    // Carries over the method chosen before the card change, since the card has no
                    // usable method.
                    PaymentDetails.PaymentMethod = _paymentMethod;
                }
            }

            if (card.Type == CardType.Supplier)
            {
                var supplier = (ISupplier)card.BusinessObject;
                if (supplier.RefundDetails != null && supplier.RefundDetails.PaymentMethodId != 0)
                {
                    var supplierPaymentDetail = new UIPaymentDetails(supplier.RefundDetails);
                    supplierPaymentDetail.SetContext(Context);
                    supplierPaymentDetail.SetValidator(ValidationService);
                    FromCard = true;
                    PaymentDetails = supplierPaymentDetail;
                    if (supplierPaymentDetail.PaymentMethod != null)
                    {
                        _paymentMethod = supplierPaymentDetail.PaymentMethod;
                        return;
                    }
                }
                else
                {
                    var paymentDetails = new UIPaymentDetails(supplier.RefundDetails ?? CashReceiptService.GetNewPaymentDetails());
                    paymentDetails.SetContext(Context);
                    paymentDetails.SetValidator(ValidationService);
                    PaymentDetails = paymentDetails;
                    PaymentDetails.PaymentMethod = _paymentMethod;
                }
            }
        }

        public bool FromCard
        {
            get;
            set;
        }

        internal void RecalculateAllTax()
        {
            // Forwards to the lines; reading Lines here builds the list if needed.
            Lines?.RecalculateAllTax();
        }

        /// <summary>
        /// The amount to charge is the local received amount.
        /// </summary>
        public decimal CardChargeAmount => ReceivedAmount;

        public bool UpdateCustomerPaymentDetails
        {
            // Stays false unless a customer or supplier card is selected, whatever value was set.
            get => Card != null && ((Card.Type == CardType.Customer || Card.Type == CardType.Supplier) && _updateCustomerPaymentDetails);
            set => _updateCustomerPaymentDetails = value;
        }

        /// <summary>
        /// Flag to determine whether to allow Edit Card Payment Method in Cash Payment Screen or not
        /// </summary>
        /// OnReceive/ReceiveMoney - only
        public bool IsEditPaymentMethodAllowed { get; set; }

        #region BackgroundWorkerValidate

        protected override System.Collections.Generic.IEnumerable<IValidationResult> OnBackgroundWorkerValidate(object entity, System.Collections.Generic.IEnumerable<string> propertyNames)
        {
            // In template editing, an ICashReceiptEvent entity goes through the template
            // validation path; anything else falls through to the base validation.
            if (IsInEditTemplateMode)
            {
                var batchPayment = entity as ICashReceiptEvent;

                if (batchPayment is not null)
                {
                    return GetValidationResultsOnEditTemplateMode(batchPayment, propertyNames);
                }
            }
            return base.OnBackgroundWorkerValidate(entity, propertyNames);
        }

        #endregion BackgroundWorkerValidate

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var res = base.ExtendUIRules(uiRules);
            var newRes = new List<IUIBusinessRuleDescriptor>();
            // The base result may be null; it is copied so the extra rule can be appended.
            if (res != null)
            {
                newRes.AddRange(res);
            }
            // Adds a two-decimal precision rule on ReceivedAmount, matching the 2-place rounding
            // in CalculateLocalReceivedAmount.
            newRes.Add(new UIBusinessRuleDescriptor(GetType(), nameof(ReceivedAmount), "CommonBusinessRules.DecimalPrecision",
                                                    "CommonBusinessRules.DecimalPrecision", new System.Collections.Generic.List<VALNEVIK.Huxley.API.Core.Validation.RuleParameter>() { new VALNEVIK.Huxley.API.Core.Validation.RuleParameter() { Name = "", Value = "2" } }));
            return newRes;
        }

        private IEnumerable<IValidationResult> GetValidationResultsOnEditTemplateMode(ICashReceiptEvent businessObject, IEnumerable<string> propertyNames)
        {
            // Template-mode validation passes true as the third argument of GetValidationResults.
            return GetValidationResults(businessObject, propertyNames, true);
        }
    }
}
