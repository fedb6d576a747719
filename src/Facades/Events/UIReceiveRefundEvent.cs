/*
 * Presents a receive-refund event to the UI by wrapping an IReceiveRefundEvent and keeping its
 * first line, payment details and supplier in step with what the user edits. Amounts come in
 * through UIReceivedAmount: for a foreign-currency event the foreign amount is written to the
 * first line, the home amount is derived from the exchange rate, and the currency gain or loss
 * against OriginalDebitCurrencyExchangeRate is stored on that same line. A later exchange-rate
 * change reruns the gain or loss calculation through OnAfterCurrencyExchangeRate. Lines, supplier
 * and payment details are built on first access and cached in fields, and PurchaseEventId is
 * copied onto every line, including lines added afterwards.
 */
using System;
using System.ComponentModel;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Common.Library;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using PresentationEntities = VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIReceiveRefundEvent : UIBaseTransferEvent, IUIEntity<IReceiveRefundEvent>, IUIBasePaymentDetail
    {
        /// <summary>
        /// Cached id of the default currency gains/losses account, filled on the first call to
        /// GetCurrencyGainsLossesAccountId.
        /// </summary>
        int? _currencyGainsLossesAccountId;
        UISupplier _supplier;
        int _purchaseEventId;
        UIReceiveRefundEventLineList _lines;
        UIPaymentMethod _paymentMethod;
        UIPaymentDetails _paymentDetails;
        /// <summary>
        /// Raw flag; the public property reports it only while a card is set.
        /// </summary>
        bool _updateCustomerPaymentDetails;

        public UIReceiveRefundEvent(IReceiveRefundEvent receiveRefundEvent)
            : base(receiveRefundEvent)
        {
        }

        public override void Cleanup()
        {
            // Lines are built lazily, so there is nothing to clean up if they were never read.
            if (_lines != null)
            {
                _lines.Cleanup();
            }

            base.Cleanup();
        }

        protected override void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            // Both rate arguments are ignored; CalculateGainLoss reads CurrencyExchangeRate
            // itself.
            CalculateGainLoss();
        }

        internal int GetCurrencyGainsLossesAccountId()
        {
            // Looked up once per event. First throws InvalidOperationException when
            // Context.DefaultAccounts has no CurrencyGainsLosses entry.
            if (!_currencyGainsLossesAccountId.HasValue)
            {
                _currencyGainsLossesAccountId = Context.DefaultAccounts
                     .First(a => a.SettingType == DefaultAccountSettingType.CurrencyGainsLosses)
                     .AccountId;
            }

            return _currencyGainsLossesAccountId.GetValueOrDefault();
        }

        /// <summary>
        /// Gain or loss is the home value of the foreign amount at the current rate minus its home
        /// value at the original debit rate, each rounded to cents. Example: 100 foreign at
        /// original rate 0.8 gives 125.00, at new rate 0.9 gives 111.11, so the line gets -13.89.
        /// Home-currency events leave the lines untouched.
        /// </summary>
        void CalculateGainLoss()
        {
            if (ForeignCurrencyId == null)
            {
                return;
            }
            // The account is resolved before the line check, so a missing default account throws
            // even when there are no lines.
            var currencyGainLossAccountId = GetCurrencyGainsLossesAccountId();
            var amountForeign = BusinessObject.AmountForeign.GetValueOrDefault();
            // Null rates count as 1. A rate of exactly 0 would make the division throw
            // DivideByZeroException.
            var originalCurrencyExchangeRate = OriginalDebitCurrencyExchangeRate.GetValueOrDefault(1m);
            var newCurrencyExchangeRate = CurrencyExchangeRate.GetValueOrDefault(1m);
            var originalAmountHome = decimal.Round(amountForeign / originalCurrencyExchangeRate, 2, MidpointRounding.AwayFromZero);
            var newAmountHome = decimal.Round(amountForeign / newCurrencyExchangeRate, 2, MidpointRounding.AwayFromZero);
            var gainLoss = newAmountHome - originalAmountHome;

            // Only the first line carries the gain or loss.
            var line = Lines.FirstOrDefault();

            if (line == null)
            {
                return;
            }

            // A zero difference clears both fields, so the line keeps no gain/loss account or
            // amount.
            if (gainLoss == 0m)
            {
                line.GainLossAccountId = null;
                line.GainLossAmount = null;
            }
            else
            {
                line.GainLossAccountId = currencyGainLossAccountId;
                line.GainLossAmount = gainLoss;
            }
        }

        public new IReceiveRefundEvent BusinessObject
        {
            get
            {
                // The as-cast gives null if the base object is not an IReceiveRefundEvent.
                return (base.BusinessObject as IReceiveRefundEvent);
            }
        }


        public void InjectBusinessObject(IReceiveRefundEvent businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public void InjectCardObject(UICard uiCard)
        {
            // Sets the card directly. Supplier is cached once built, so it is not rebuilt from
            // this card afterwards.
            this._cardEntity = uiCard;
        }

        public void InjectPaymentMethodObject(UIPaymentMethod uiPaymentMethod)
        {
            // Replaces only the cached method. Unlike the PaymentMethod setter, it leaves
            // PaymentDetails unchanged.
            this._paymentMethod = uiPaymentMethod;
        }

        /// <summary>
        /// Baseline rate for the gain/loss calculation; null counts as 1.
        /// </summary>
        public decimal? OriginalDebitCurrencyExchangeRate { get; set; }

        public decimal UIReceivedAmount
        {
            get
            {
                // Shows the foreign amount for foreign-currency events and the home amount
                // otherwise.
                if (BusinessObject.ForeignCurrencyId == null)
                {
                    return ReceivedAmount;
                }
                else
                {
                    return ReceivedAmountForeign.GetValueOrDefault();
                }
            }
            set
            {
                if (BusinessObject.ForeignCurrencyId != null)
                {
                    // The foreign amount must be set before the home amount and the gain or loss
                    // are derived from it. The home amount is the foreign amount divided by the
                    // rate and rounded to cents, with a null rate counting as 1.
                    ReceivedAmountForeign = value;
                    ReceivedAmount = decimal.Round(value / CurrencyExchangeRate.GetValueOrDefault(1m), 2, MidpointRounding.AwayFromZero);
                    // Example: entering 100 at rate 0.8 stores 100 foreign and 125.00 home, then
                    // recomputes the gain or loss.
                    CalculateGainLoss();
                }
                else
                {
                    ReceivedAmount = value;
                }
            }
        }

        /// <summary>
        /// Reads the event total but writes only the first line, so with no lines a set value is
        /// discarded.
        /// </summary>
        [MultiCurrencyAmountMapping("Amount")]
        public decimal ReceivedAmount
        {
            get
            {
                return Amount.Value;
            }
            set
            {
                var line = Lines.FirstOrDefault();
                if (line != null)
                {
                    line.Amount = value;
                }
            }
        }

        [DependsOn("ReceivedAmount")]
        public string ReceivedAmountFormatted
        {
            get
            {
                // Formatted with the current culture's currency format.
                return this.ReceivedAmount.ToString("C");
            }
        }

        /// <summary>
        /// Same pattern as ReceivedAmount: reads the event's foreign amount, writes the first
        /// line's.
        /// </summary>
        [MultiCurrencyAmountMapping("AmountForeign")]
        public decimal? ReceivedAmountForeign
        {
            get
            {
                return BusinessObject.AmountForeign;
            }
            set
            {
                var line = Lines.FirstOrDefault();
                if (line != null)
                {
                    line.AmountForeign = value;
                }
            }
        }

        /// <summary>
        /// Formats the first line's gain or loss, or zero when there is no line or no value. It is
        /// refreshed through ReceivedAmount because UIReceivedAmount recalculates it.
        /// </summary>
        [DependsOn("ReceivedAmount")]
        public string GainLossAmount
        {
            get
            {
                var line = Lines.FirstOrDefault();
                return line != null && line.GainLossAmount != null
                    ? line.GainLossAmount.Value.ToString("C")
                    : 0m.ToString("C");
            }
        }

        public decimal AmountForeign
        {
            get { return this.BusinessObject.AmountForeign.GetValueOrDefault(); }
        }

        [DependsOn("ForeignCurrencyId")]
        public bool ShowCurrencySelection
        {
            get
            {
                // Shown whenever the company uses multi-currency, or for a saved event that is
                // already in a foreign currency.
                return Context.CompanyPreferences.UseMultiCurrency2 || (!IsNew && IsForeignCurrency);
            }
        }

        [DependsOn("Account")]
        public bool CurrencySelectionIsReadOnly
        {
            get
            {
                // Locked when there is no account, when the account has its own foreign currency,
                // for reversals, or for saved events when transactions are not changeable.
                return Account == null || Account.IsForeignCurrency || IsReversal || (!IsNew && !Context.CompanyPreferences.ChangeableTransactions);
            }
        }

        [DependsOn("ForeignCurrencyId")]
        public bool IsForeignCurrency
        {
            get
            {
                return ForeignCurrencyId != null;
            }
        }

        public string SupplierName
        {
            get
            {
                return Supplier != null ? Supplier.CardName : "";
            }
        }

        public UISupplier Supplier
        {
            get
            {
                // Checks Card but builds from CardEntity's business object cast to ISupplier; the
                // result is cached.
                if (_supplier == null && Card != null)
                {
                    _supplier = BuildUIObject<ISupplier, UISupplier>(CardEntity.BusinessObject as ISupplier);
                }

                return _supplier;
            }
        }

        public int PurchaseEventId
        {
            get { return _purchaseEventId; }
            set
            {
                // Only a real change is pushed to the existing lines. Lines added later get the id
                // in _lines_ListChanged.
                if (value != _purchaseEventId)
                {
                    _purchaseEventId = value;
                    Lines.ForEach(l => l.PurchaseEventId = _purchaseEventId);
                }
            }
        }

        public UIReceiveRefundEventLineList Lines
        {
            get
            {
                if (_lines == null)
                {
                    // Built once; the handler is attached here, so each list instance gets it only
                    // once.
                    _lines = BuildUIObject<IReceiveRefundForPurchaseEventLine, UIReceiveRefundEventLineList>(BusinessObject.Lines);
                    _lines.ListChanged += _lines_ListChanged;
                }

                return _lines;
            }
        }

        void _lines_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only additions are handled, stamping the new line with the event's current
            // PurchaseEventId.
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                _lines[e.NewIndex].PurchaseEventId = PurchaseEventId;
            }
        }

        public string PaymentMethodText
        {
            get
            {
                // Reads the field rather than PaymentDetails, so it stays empty until the details
                // are built and never creates them.
                return _paymentDetails != null && _paymentDetails.PaymentMethod != null ? _paymentDetails.PaymentMethod.Description : string.Empty;
            }
        }

        public UIPaymentMethod PaymentMethod
        {
            get
            {
                // Derived lazily from PaymentDetails only when nothing is cached yet and the
                // business object already has banking details.
                if (_paymentMethod == null && _paymentDetails == null && BusinessObject.PaymentBankingDetails != null)
                {
                    _paymentMethod = PaymentDetails != null ? PaymentDetails.PaymentMethod : null;
                }

                return _paymentMethod;
            }
            set
            {
                // Clearing the method also removes the banking details from the business object.
                // Otherwise the method is pushed into the details, which the getter creates if
                // they are absent.
                if (value == null)
                {
                    PaymentDetails = null;
                }
                else if (PaymentDetails != null)
                {
                    PaymentDetails.PaymentMethod = value;
                }

                _paymentMethod = value;
            }
        }

        IIntReceiveRefundEventService ReceiveRefundService
        {
            // Requested from Context on every access.
            get { return Context.CreateService<IIntReceiveRefundEventService>(); }
        }

        [BusinessEntityPropertyMapping("PaymentBankingDetails")]
        public UIPaymentDetails PaymentDetails
        {
            get
            {
                // Reading has a side effect: when the business object has no banking details, new
                // ones are obtained from the service and attached to it before wrapping.
                if (_paymentDetails == null)
                {
                    var paymentBankingDetails = BusinessObject.PaymentBankingDetails;

                    if (paymentBankingDetails == null)
                    {
                        paymentBankingDetails = ReceiveRefundService.GetNewPaymentDetails();
                        BusinessObject.PaymentBankingDetails = paymentBankingDetails;
                    }

                    _paymentDetails = BuildUIObject<IPaymentDetails, UIPaymentDetails>(paymentBankingDetails);
                }

                return _paymentDetails;
            }
            set
            {
                // Keeps the cached wrapper and the business object's banking details pointing at
                // the same object, or both cleared.
                _paymentDetails = value;
                if (value != null)
                    BusinessObject.PaymentBankingDetails = value.BusinessObject;
                else BusinessObject.PaymentBankingDetails = null;
            }
        }

        [MultiCurrencyAmountMapping(typeof(UIAccount), "CurrentBalance")]
        public decimal Balance
        {
            get
            {
                // Foreign-currency accounts show their foreign balance, with null counting as 0;
                // no account gives 0.
                return Account != null
                    ? !Account.ForeignCurrencyId.HasValue ? Account.CurrentBalance.Value : Account.CurrentBalanceForeign.GetValueOrDefault()
                    : 0;
            }
        }

        [MultiCurrencyAmountMapping("Amount")]
        public decimal CardChargeAmount
        {
            get
            {
                return Amount.Value;
            }
        }

        public bool UpdateCustomerPaymentDetails
        {
            get
            {
                // The stored flag is kept, but it reads as false while no card is set.
                return (Card != null && _updateCustomerPaymentDetails);
            }
            set
            {
                _updateCustomerPaymentDetails = value;
            }
        }

        public bool IsEditPaymentMethodAllowed { get; set; }
    }
}
