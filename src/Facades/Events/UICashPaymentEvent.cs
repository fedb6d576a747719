/*
 * A UI model that wraps a cash payment event business object for editing screens. It builds the
 * payment's line list on first use and keeps those lines in step when the event's date, tax mode,
 * currency or exchange rate changes. From the lines it derives tax totals, allocated totals and
 * out-of-balance figures in local and foreign currency. The paid amount is held only in this
 * model, with the foreign figure driving the local one. Validation success on Account or EventId
 * hides or restores the statement text. Template-editing validation is routed separately, and a
 * decimal-precision rule is added for PaidAmount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.Templates;
using VALNEVIK.Huxley.API.Repository.ARLive.Infrastructure;
using VALNEVIK.Huxley.API.Services;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;
using VALNEVIK.Huxley.IAPI.TaxCalculation;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Extensions;
using VALNEVIK.Huxley.Utilities.Reflection;
using HuxleyUIException = VALNEVIK.Huxley.UI.Framework.Exception.HuxleyUIException;


namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public partial class UICashPaymentEvent : UIBaseTransferEvent, IUIEntity<ICashPaymentEvent>
    {
        /// <summary>
        /// Holds statement text cleared by OnValidationSuccess when the chosen account is not the
        /// linked electronic account, so it can be put back when the account switches back.
        /// </summary>
        private string _statementTextSave = string.Empty;

        /// <summary>
        /// Everything else is built lazily on first access, so construction only hands the business
        /// object to the base class.
        /// </summary>
        public UICashPaymentEvent(ICashPaymentEvent cashPaymentEvent) : base(cashPaymentEvent)
        {
            
        }

        /// <summary>
        /// Cached lookups keyed by card id; each is re-fetched when the cached Id no longer matches
        /// Card.Id.
        /// </summary>
        private ICardAddressLookup _cardAddress;
        private ICashPaymentCardExtras _cardExtras;

        /// <summary>
        /// Uses the _lines field rather than the Lines property, so cleanup does not build a line
        /// list that was never used.
        /// </summary>
        public override void Cleanup()
        {
            if (_lines != null)
            {
                _lines.Cleanup();
            }
            base.Cleanup();
        }

        /// <summary>
        /// The 'as' cast yields null if the base business object is not an ICashPaymentEvent.
        /// </summary>
        public new ICashPaymentEvent BusinessObject
        {
            get
            {
                return base.BusinessObject as ICashPaymentEvent;
            }
        }

        public Guid? Uid
        {
            get
            {
                return BusinessObject.UID;
            }
        }


        /// <summary>
        /// The card is fetched through the card service by Card.Id and wrapped as a customer or
        /// supplier UI object. Any other card type falls back to the base implementation. Once
        /// built, later reads return the cached _cardEntity.
        /// </summary>
        public override UICard CardEntity
        {
            get
            {
                if (_cardEntity == null)
                {
                    var businessObj =
                        ((IIntCardService)((IServiceCreator)Context).CreateService<IIntCardService>()).GetItemById(Card.Id);

                    switch (Card.Type)
                    {
                        case CardType.Customer:
                            _cardEntity = BuildUIObject<ICustomer, UICustomer>(businessObj as ICustomer);
                            break;
                        case CardType.Supplier:
                            _cardEntity = BuildUIObject<ISupplier, UISupplier>(businessObj as ISupplier);
                            break;
                        default:
                            {
                                _cardEntity = base.CardEntity;
                            }
                            break;
                    }
                }
                return _cardEntity;

            }
        }


        /// <summary>
        /// Refreshes when nothing is cached or the card changed, e.g. cached Id 5 and Card.Id 7
        /// triggers a new lookup. A failed lookup throws HuxleyUIException with CardIdNotFound
        /// instead of returning null.
        /// </summary>
        public ICardAddressLookup CardAddress
        {
            get
            {
                if (_cardAddress == null || _cardAddress.Id != Card.Id)
                {
                    //Try to get the item from cache
                    if (!Context.TryGetLookupObjectWithRefresh(Card.Id, out _cardAddress))
                    {
                        //if we couldn't get Card then throw an exception.
                        throw new HuxleyUIException(UIExceptionCode.CardIdNotFound);
                    }
                }
                return _cardAddress;
            }
        }

        /// <summary>
        /// Follows the same cache-and-refresh rule as CardAddress, with its own cache, so either
        /// lookup can be stale independently of the other.
        /// </summary>
        public ICashPaymentCardExtras CardExtras
        {
            get
            {
                if (_cardExtras == null || _cardExtras.Id != Card.Id)
                {
                    //Try to get the item from cache
                    if (!Context.TryGetLookupObjectWithRefresh(Card.Id, out _cardExtras))
                    {
                        //if we couldn't get Card then throw an exception.
                        throw new HuxleyUIException(UIExceptionCode.CardIdNotFound);
                    }
                }
                return _cardExtras;
            }
        }

        /// <summary>
        /// Key of the entry in the business object's Properties dictionary that stores the grouping
        /// flag.
        /// </summary>
        const string GroupWithElectronicPaymentsPropertyKey = "GroupWithElectronicPayments"; 

        /// <summary>
        /// Three-state view of the flag: null when the key is absent. The setter stores null as
        /// false, so after assigning null the getter returns false, not null.
        /// </summary>
        [BusinessEntityPropertyMapping("UseGroupWithElectronicPayments")]
        public bool? UseGroupWithElectronicPayments
        {
            get
            {
                return BusinessObject.Properties.ContainsKey(GroupWithElectronicPaymentsPropertyKey) 
                    ? BusinessObject.Properties[GroupWithElectronicPaymentsPropertyKey].ToBool() : (bool?) null;
            }
            set
            {
                var propValue = new PropertyObject(value ?? false);
                if (BusinessObject.Properties.ContainsKey(GroupWithElectronicPaymentsPropertyKey))
                {
                    BusinessObject.Properties[GroupWithElectronicPaymentsPropertyKey] = propValue;
                }
                else
                {
                    BusinessObject.Properties.Add(GroupWithElectronicPaymentsPropertyKey, propValue);
                }
                // Both the generic "Properties" change and this property's own change are raised
                // so bindings on either are refreshed.
                InvokeUIPropertyChanged("Properties");
                OnPropertyChanged(ObjectDescriber.GetName(() => UseGroupWithElectronicPayments));
            }
        }

        /// <summary>
        /// Two-state view for binding, where an absent key reads as false.
        /// </summary>
        [DependsOn("UseGroupWithElectronicPayments")]
        public bool GroupWithElectronicPayments
        {
            get
            {
                return UseGroupWithElectronicPayments ?? false;
            }
            set
            {
                // Skipping unchanged values means setting false while the key is absent does not
                // add an entry.
                if ((UseGroupWithElectronicPayments ?? false) == value)
                    return;
                UseGroupWithElectronicPayments = value;
            }
        }

        /// <summary>
        /// When true, OnBackgroundWorkerValidate sends cash payment entities to the template-mode
        /// validation.
        /// </summary>
        public bool IsInEditTemplateMode { get; set; }

        /// <summary>
        /// Runs after a property validates. For Account or EventId it clears StatementText when the
        /// account is not the linked electronic account and restores it otherwise. Null property
        /// names and cash reversal screens are ignored.
        /// </summary>
        protected override void OnValidationSuccess(string propertyName)
        {
            base.OnValidationSuccess(propertyName);
            if (propertyName == null) { return; }
            if (CreatedByScreen == UIViewType.CashReversal) { return; }

            switch (propertyName)
            {
                case "Account":
                case "EventId":
                    {
                        SuppressUIPropertyChanged = false;

                        // The linked account id comes from the first default account with the
                        // Electronic setting type. While none exists it stays null and is looked
                        // up again on each call.
                        if (!_linkedElectronicAccountId.HasValue)
                        {
                            var defaultAccount = this.Context.DefaultAccounts.FirstOrDefault(x => x.SettingType == DefaultAccountSettingType.Electronic);
                            if (defaultAccount != null) { _linkedElectronicAccountId = defaultAccount.AccountId; }
                        }

                        // With no linked id the comparison uses 0. For example, linked id 12 with
                        // Account.Id 12 restores text, while Account.Id 30 saves and clears it.
                        if ((Account == null) || (Account.Id != (_linkedElectronicAccountId ?? 0)))
                        {
                            // Null is not equal to string.Empty, so a null text is also saved and
                            // replaced with an empty one.
                            if (StatementText != string.Empty)
                            {
                                _statementTextSave = StatementText;
                                StatementText = string.Empty;
                            }
                        }
                        else
                        {
                            // Only an exactly empty text is restored, so text the user typed in
                            // the meantime is kept.
                            if (StatementText == string.Empty)
                            {
                                StatementText = _statementTextSave;
                            }
                        }
                        break;
                    }
            }
        }

        public new void InjectBusinessObject(ICashPaymentEvent businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// If lines were already built, they are re-pointed at the new business object's lines. If
        /// not, the lazy Lines getter will read them from the new object later.
        /// </summary>
        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();

            if (_lines != null)
            {
                Lines.InjectBusinessObjectList(BusinessObject.Lines);
            }
        }

        /// <summary>
        /// The paid amount lives only in this model, not in the business object. The setter
        /// notifies even when the value is unchanged.
        /// </summary>
        private decimal _paidAmount;
        public decimal PaidAmount
        {
            get { return _paidAmount; }
            set
            {
                _paidAmount = value;

                OnPropertyChanged(ObjectDescriber.GetName(() => PaidAmount));
            }
        }

        /// <summary>
        /// The local PaidAmount is recomputed before this property's change is raised, so listeners
        /// see consistent values.
        /// </summary>
        public decimal PaidAmountForeign
        {
            get { return _paidAmountForeign; }
            set
            {
                _paidAmountForeign = value;
                CalculatePaidAmountFromForeignPaidAmount();
                OnPropertyChanged(ObjectDescriber.GetName(() => PaidAmountForeign));
            }
        }

        private decimal _paidAmountForeign;
        
        /// <summary>
        /// Converts the foreign paid amount to local by dividing by the exchange rate, with null
        /// treated as 1. For example, 100 foreign at rate 0.8 gives 125, then rounded to local
        /// currency. It does nothing for local-currency events.
        /// </summary>
        private void CalculatePaidAmountFromForeignPaidAmount()
        {
            if (!IsForeignCurrency) { return; }
            var exchangeRate = CurrencyExchangeRate ?? 1;
            PaidAmount = RoundingUtility.RoundLocalCurrency(PaidAmountForeign / exchangeRate);
        }

        /// <summary>
        /// Binds to whichever paid amount is in use. In foreign mode a write also updates
        /// PaidAmount through the PaidAmountForeign setter.
        /// </summary>
        public decimal PaidAmountProxy
        {
            get => !IsForeignCurrency 
                ? PaidAmount 
                : PaidAmountForeign;
            
            set
            {
                if (IsForeignCurrency)
                {
                    PaidAmountForeign = value;
                }
                else
                {
                    PaidAmount = value;
                }
            }
        }

        /// <summary>
        /// A new summary amount is built on each read. TaxTotal is added to both the value and the
        /// local-currency value from the base amount, so a base of 100 with TaxTotal 15 gives 115.
        /// </summary>
        public override IUIAmount Amount
        {
            get
            {
                var amount = BuildUIObject<IAmount, UISummaryAmount>(BusinessObject.Amount);
                amount.SetInitialValues(
                    base.Amount.ForeignCurrency,
                    base.Amount.CurrencyExchangeRate,
                    base.Amount.Value + TaxTotal,
                    base.Amount.ValueInLocalCurrency + TaxTotal);
                return amount;
            }
        }

        /// <summary>
        /// A null foreign amount on the business object counts as 0 before foreign tax is added.
        /// </summary>
        public decimal AmountForeign => BusinessObject.AmountForeign.GetValueOrDefault() + TaxTotalForeign;

        /// <summary>
        /// Reading Lines here builds the list if it was not built yet, unlike the date and tax-mode
        /// handlers.
        /// </summary>
        protected override void OnAfterCurrencyIdChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
            base.OnAfterCurrencyIdChanged(wasLocalCurrency, isLocalCurrency);

            if (Lines == null) { return; }
            Lines.OnCurrencyChanged(wasLocalCurrency, isLocalCurrency);

            // When moving from local to foreign, the local paid figure becomes the foreign one.
            // The PaidAmountForeign setter then recomputes PaidAmount from the rate if
            // IsForeignCurrency already reports true.
            if (wasLocalCurrency && !isLocalCurrency)
            { PaidAmountForeign = PaidAmount; }

            if (!wasLocalCurrency && isLocalCurrency)
            { PaidAmount = PaidAmountForeign; }
        }

        /// <summary>
        /// Foreign amounts are treated as the source. Lines recompute their local amounts first,
        /// then the paid amount is converted the same way.
        /// </summary>
        protected override void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            base.OnAfterCurrencyExchangeRate(oldExchangeRate, newExchangeRate);
            if (Lines == null) { return; }
            Lines.CalculateLocalAmountFromForeignAmount();
            CalculatePaidAmountFromForeignPaidAmount();
        }

        /// <summary>
        /// Built once from the business object's lines. Each line gets the event's date, tax mode,
        /// foreign flag and exchange rate (null as 1). The ListChanged subscription makes lines
        /// added later inherit the date and tax mode.
        /// </summary>
        public UICashPaymentEventLineList Lines
        {
            get
            {
                if (_lines == null)
                {
                    _lines = BuildUIObject<ICashPaymentEventLineBase, UICashPaymentEventLineList>(BusinessObject.Lines);

                    _lines.ForEach(a => a.SetupFinancialLine(DateOccurred.Date, IsTaxExclusive, a.BusinessObject, BusinessObject.ForeignCurrencyId.HasValue, BusinessObject.CurrencyExchangeRate ?? 1));
                    _lines.ListChanged += LinesListChanged;
                    _lines.InjectParentUIEvent(this);
                }

                return _lines;
            }
        }

        [BusinessEntityPropertyMapping("ChequeAlreadyPrinted")]
        public bool ChequeAlreadyPrinted
        {
            get
            {
                return BusinessObject.ChequeAlreadyPrinted;
            }
            set
            {
                BusinessObject.ChequeAlreadyPrinted = value;
            }
        }

        [BusinessEntityPropertyMapping("DateOccurredIs13Period")]
        [SecondaryValidationPropertyMapping("DateOccurred")]
        public bool Is13Period
        {
            get
            {
                return BusinessObject.DateOccurredIs13Period;
            }
        }

        /// <summary>
        /// Converts between the UI and business document-action enums in both directions.
        /// </summary>
        [BusinessEntityPropertyMapping("DocumentActionIntended")]
        public UIDocumentAction RemittanceStatus
        {
            get
            {
                return BusinessObject.DocumentActionIntended.ConvertDocumentActionToUIDocumentAction();
            }
            set
            {
                BusinessObject.DocumentActionIntended = value.ConvertUIDocumentActionToDocumentAction();
            }
        }

        [BusinessEntityPropertyMapping("IsElectronicallyProcessed")]
        public bool? IsElectronicallyProcessed
        {
            get
            {
                return BusinessObject.IsElectronicallyProcessed;
            }
        }
        

        /// <summary>
        /// The value is written only when it differs from the stored one. Non-empty values are
        /// trimmed, so "  abc " is stored as "abc". Null or empty values are stored as given.
        /// </summary>
        [BusinessEntityPropertyMapping("Text01")]
        public string StatementText
        {
            get
            {
                return BusinessObject.Text01;
            }
            set
            {
                if (value != BusinessObject.Text01)
                {
                    BusinessObject.Text01 = !string.IsNullOrEmpty(value) ? value.Trim() : value;
                }
            }
        }

        /// <summary>
        /// Shares Text01 with StatementText, but writes without comparing or trimming.
        /// </summary>
        [BusinessEntityPropertyMapping("Text01")]
        public string ParticularsNZ
        {
            get
            {
                return BusinessObject.Text01;
            }
            set
            {
                BusinessObject.Text01 = value;
            }
        }

        [BusinessEntityPropertyMapping("Text02")]
        public string CodeNZ
        {
            get
            {
                return BusinessObject.Text02;
            }
            set
            {
                BusinessObject.Text02 = value;
            }
        }

        [BusinessEntityPropertyMapping("Text03")]
        public string ReferenceNZ
        {
            get
            {
                return BusinessObject.Text03;
            }
            set
            {
                BusinessObject.Text03 = value;
            }
        }

        /// <summary>
        /// Null in the business object reads as an empty string.
        /// </summary>
        [BusinessEntityPropertyMapping("Address")]
        public string Address
        {
            get
            {
                return BusinessObject.Address ?? string.Empty;
            }
            set
            {
                BusinessObject.Address = value;
            }
        }

        [BusinessEntityPropertyMapping("TaxablePaymentsReporting")]
        public bool? TaxablePaymentsReporting
        {
            get
            {
                return BusinessObject.TaxablePaymentsReporting;
            }
            set
            {
                BusinessObject.TaxablePaymentsReporting = value;
            }
        }

        /// <summary>
        /// Only added items are handled. A new line takes the business object's DateOccurred and
        /// the event's tax mode, and other list changes are ignored.
        /// </summary>
        private void LinesListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                UICashPaymentEventLine line = _lines[e.NewIndex];
                line.DateOccurred = BusinessObject.DateOccurred;
                line.IsTaxExclusive = IsTaxExclusive;
            }
        }

        /// <summary>
        /// The line tax amounts are summed and the sign flipped, so lines with tax -10 and -5 give
        /// 15. Reading this builds Lines if needed.
        /// </summary>
        [MultiCurrencyAmountMapping(typeof(UICashPaymentEventLine), "EffectiveTaxAmount")]
        public decimal TaxTotal
        {
            get
            {
                var amount = default(decimal);
                Lines.ForEach(x => amount += x.TaxAmount);
                return -amount;
            }
        }

        /// <summary>
        /// Foreign counterpart of TaxTotal, with the same sign flip.
        /// </summary>
        public decimal TaxTotalForeign => -Lines.Sum(l => l.TaxAmountForeign);

        public decimal TotalTaxProxy => !IsForeignCurrency 
            ? TaxTotal 
            : TaxTotalForeign;
        
        /// <summary>
        /// In tax-exclusive mode paid is compared with Amount.Value, which includes TaxTotal: paid
        /// 115 with base 100 and tax 15 gives 0. Otherwise it is compared with the summed line
        /// amounts: paid 115 with lines totalling 110 gives 5. A null IsTaxExclusive takes the
        /// second branch.
        /// </summary>
        [MultiCurrencyAmountMapping("Amount")]
        public decimal OutOfBalance
        {
            get
            {
                if (IsTaxExclusive == true)
                {
                    return PaidAmount - Amount.Value;
                }
                return PaidAmount - TotalAllocated;
            }
        }

        /// <summary>
        /// Same rule as OutOfBalance, using the foreign paid amount, AmountForeign and foreign line
        /// totals.
        /// </summary>
        public decimal OutOfBalanceForeign
        {
            get
            {
                if (IsTaxExclusive == true)
                {
                    return PaidAmountForeign - AmountForeign;
                }
                return PaidAmountForeign - TotalAllocatedForeign;
            }
        }

        public decimal OutOfBalanceProxy => !IsForeignCurrency
            ? OutOfBalance
            : OutOfBalanceForeign;

        public DateTime TransmissionDate
        {
            get;set;
        }

        /// <summary>
        /// Comes from Amount, which includes tax, not from the PaidAmount the user enters.
        /// </summary>
        [MultiCurrencyAmountMapping("Amount")]
        public decimal TotalPaid { get { return Amount.Value; } }

        public bool RemittanceCheckState { get; set; }

        public bool UICheckState { get; set; }
        
        /// <summary>
        /// CreatedByScreen is cast to UIViewType and localised for the context's product profile.
        /// </summary>
        public string PaymentTypeText => 
            ((UIViewType) CreatedByScreen).GetLocalisedText(this.Context.ProductProfile);

        /// <summary>
        /// An empty line list sums to 0.
        /// </summary>
        public decimal TotalAllocated => Lines.Sum(line => line.Amount);

        public decimal TotalAllocatedForeign => Lines.Sum(line => line.AmountForeign);

        public decimal TotalAllocatedProxy => !IsForeignCurrency 
            ? TotalAllocated 
            : TotalAllocatedForeign;

        /// <summary>
        /// When the new account has a linked foreign currency that differs from the event's, the
        /// event switches to it using that currency's id, code and manual exchange rate. Null or
        /// local-currency accounts leave the currency unchanged.
        /// </summary>
        protected override void OnAccountChanged()
        {
            if (Account != null)
            {
                if (Account.ForeignCurrencyId.HasValue)
                {
                    if (Account.ForeignCurrencyId != this.ForeignCurrencyId)
                    {
                        ModelUtils.SetCurrency(this, Account.LinkedCurrency.Id, Account.LinkedCurrency.Code, Account.LinkedCurrency.BusinessObject.ManualExchangeRate);
                    }
                }
            }
        }

        /// <summary>
        /// Requires a context. The selector is shown when the company uses multi-currency, or when
        /// an existing event is already in foreign currency.
        /// </summary>
        [DependsOn("ForeignCurrencyId")]
        public bool ShowCurrencySelection => this.Context != null 
                                             && (Context.CompanyPreferences.UseMultiCurrency2 || (!IsNew && IsForeignCurrency));
            
        /// <summary>
        /// Read-only when there is no account, when the account is foreign (OnAccountChanged
        /// already forced its currency), for reversals, or for saved events when the company
        /// disallows changing transactions.
        /// </summary>
        [DependsOn("Account")]
        public bool CurrencySelectionIsReadOnly => Account == null
                                                 || Account.IsForeignCurrency
                                                 || IsReversal
                                                 || (!IsNew && !Context.CompanyPreferences.ChangeableTransactions);

        [DependsOn("ForeignCurrencyId")]
        public bool IsForeignCurrency => ForeignCurrencyId != null;

        [DependsOn("ForeignCurrencyCode")]
        public string AmountLabel => ModelUtils.GetForeignizedLabel("Amount", ForeignCurrencyCode);
        
        [DependsOn("ForeignCurrencyCode")]
        public string TotalAllocatedLabel => ModelUtils.GetForeignizedLabel("Total Allocated", ForeignCurrencyCode);
        
        [DependsOn("ForeignCurrencyCode")]
        public string TotalPaidLabel => ModelUtils.GetForeignizedLabel("Total Paid", ForeignCurrencyCode);

        [DependsOn("ForeignCurrencyCode")]
        public string OutOfBalanceLabel => ModelUtils.GetForeignizedLabel("Out of Balance", ForeignCurrencyCode);

        /// <summary>
        /// The local currency code is passed only for foreign events, so local-only events get the
        /// plain caption.
        /// </summary>
        [DependsOn("ForeignCurrencyCode")]
        public string AmountCaption => ModelUtils.GetForeignizedLabel("Amount",
            IsForeignCurrency 
            && Context != null
                ? Context.CompanySettings.LocalCurrencyFormat.CurrencyCode 
                : null, ""); // no colon for caption
        
        [DependsOn("ForeignCurrencyCode")]
        public string AmountForeignCaption => ModelUtils.GetForeignizedLabel("Amount", ForeignCurrencyCode, "");

        /// <summary>
        /// Under an English culture, PaidAmount 1234.5 shows as "= 1,234.50" followed by the local
        /// currency code. It is empty without a context.
        /// </summary>
        [DependsOn("ForeignCurrencyCode", "PaidAmount")]
        public string TotalPaidLocalString => Context == null 
            ? string.Empty 
            : string.Format("= {0:N2} {1}", PaidAmount, Context.CompanySettings.LocalCurrencyFormat.CurrencyCode);

        /// <summary>
        /// The account's currency code is shown only for foreign-currency accounts.
        /// </summary>
        [DependsOn("Account")]
        public string BalanceLabel => ModelUtils.GetForeignizedLabel("Balance", Account != null && Account.IsForeignCurrency
            ? Account.LinkedCurrency.Code 
            : null);

        private string _localizedTaxLabel;
        /// <summary>
        /// Set from outside. The setter raises the change that TaxLabel and TaxCaption depend on.
        /// </summary>
        public string LocalizedTaxLabel
        {
            get{ return _localizedTaxLabel; }
            set
            {
                _localizedTaxLabel = value;
                OnPropertyChanged(ObjectDescriber.GetName(() => LocalizedTaxLabel));
            }
        }

        [DependsOn("LocalizedTaxLabel", "ForeignCurrencyCode")]
        public string TaxLabel => ModelUtils.GetForeignizedLabel(LocalizedTaxLabel, ForeignCurrencyCode);
        
        [DependsOn("LocalizedTaxLabel", "ForeignCurrencyCode")]
        public string TaxCaption => LocalizedTaxLabel; // no colon for caption
        
        /// <summary>
        /// For foreign accounts the foreign balance is shown as a number with no currency symbol,
        /// with null as 0. Otherwise the local balance uses current-culture currency format, and a
        /// null account or balance shows 0.
        /// </summary>
        [DependsOn("Account")]
        public string BalanceFormatted => ((Account != null && Account.ForeignCurrencyId.HasValue) 
            ? (Account.CurrentBalanceForeign ?? 0).ToString("N2")
            : (Account != null && Account.CurrentBalance != null ? Account.CurrentBalance.Value : 0).ToString("C2"));
        
        /// <summary>
        /// Needs a non-null Account.
        /// </summary>
        public void InjectAccountBalance(IAccountBalance accountBalance)
        {
            Account.InjectCurrentBalance(accountBalance);
        }

        /// <summary>
        /// The null-conditional call only updates lines that already exist, so no line list is
        /// built here.
        /// </summary>
        protected override void OnAfterIsTaxInclusive()
        {
            _lines?.SetIsTaxExclusive(IsTaxExclusive);
        }

        /// <summary>
        /// Like the tax-mode handler, only existing lines receive the new date.
        /// </summary>
        protected override void OnAfterDateOccurred()
        {
            _lines?.SetDateOccurred(DateOccurred);
        }

        /// <summary>
        /// Reading Lines builds the list if needed before every line's tax is recalculated.
        /// </summary>
        internal void RecalculateAllTax()
        {
            if (Lines != null)
            {
                Lines.RecalculateAllTax();
            }
        }
        /// <summary>
        /// Creates the template service from the context each time it is read.
        /// </summary>
        private ICashPaymentEventTemplateService CashPaymentEventTemplateService => ((IServiceCreator)Context).CreateService<ICashPaymentEventTemplateService>();


        /// <summary>
        /// In template-editing mode, cash payment entities are validated by
        /// GetValidationResultsOnEditTemplateMode. Everything else goes to the base validation.
        /// </summary>
        protected override IEnumerable<IValidationResult> OnBackgroundWorkerValidate(object entity, IEnumerable<string> propertyNames)
        {
            if(IsInEditTemplateMode && entity != null && entity is ICashPaymentEvent)
            {
                return GetValidationResultsOnEditTemplateMode((ICashPaymentEvent)entity,propertyNames);
            }
            return base.OnBackgroundWorkerValidate(entity, propertyNames);
        }
        
        private IEnumerable<IValidationResult> tv(ICashPaymentEvent businessObject, IEnumerable<string> propertyNames1)
        {
            return  GetValidationResults(businessObject, propertyNames1, true);
        }

        private int? _linkedElectronicAccountId;
        private UICashPaymentEventLineList _lines;
        /// <summary>
        /// The base rules are copied into a new list, with a null base result treated as none. A
        /// DecimalPrecision rule for PaidAmount with an unnamed parameter of "2" is then appended,
        /// so three base rules become four.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var defaultRequest = base.ExtendUIRules(uiRules);

            var somethingFinallyworked=new List<IUIBusinessRuleDescriptor>();
            if (defaultRequest!= null)
            {
                somethingFinallyworked.AddRange(defaultRequest);
            }
            somethingFinallyworked.Add(new UIBusinessRuleDescriptor(this.GetType(), "PaidAmount",
                   "CommonBusinessRules.DecimalPrecision",
                   "CommonBusinessRules.DecimalPrecision",
                   new List<RuleParameter>{
                    new RuleParameter(){ Name = "", Value = "2" }
                }));

            return somethingFinallyworked;
        }
    }
}
