using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Currency;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// Holds the exchange-rate state for one transaction. Choosing a currency lookup resets both
    /// the active and the transaction rate to that currency's manual rate. UseCustomExchangeRate
    /// selects which of the two rates the label uses. Each property setter returns early when the
    /// value is unchanged, so change events fire only on real changes. LabelTransactionTotal sums
    /// the transaction amounts and shows them converted to local currency, with the unconverted
    /// foreign total alongside for non-local currencies.
    /// </summary>
    public class UITransactionExchangeRate : UIObject<IUITransactionExchangeRate>, IUITransactionExchangeRate
    {
        private UICurrencyLookup _currencyLookup;
        /// <summary>
        /// Amounts in the transaction's currency. They are summed each time the label is read.
        /// </summary>
        private readonly IEnumerable<decimal> _transactionAmounts;
        private readonly UICurrencyFormat _localCurrencyFormat;
        private decimal _currencyExchangeRate;
        private decimal _transactionExchangeRate;
        /// <summary>
        /// Set from the lookup's retrieval time in the constructor.
        /// </summary>
        private DateTime _transactionExchangeRateLastUpdatedUTC;
        private bool _useCustomExchangeRate;

        public UITransactionExchangeRate(IUIContext context, int currencyId, decimal transactionExchangeRate, IEnumerable<decimal> transactionAmounts)
        {
            SetContext(context);
            _localCurrencyFormat = new UICurrencyFormat(context.CompanySettings.LocalCurrencyFormat);
            // Setting the lookup first sets both rates to the currency's manual rate. The lines
            // below then override the transaction rate.
            CurrencyLookup = BuildLookup<UICurrencyLookup, ICurrencyLookup>(currencyId);

            TransactionExchangeRate = transactionExchangeRate;
            // The custom flag starts true only when the supplied rate differs from the manual
            // rate. For example, 0.80 supplied against a manual rate of 0.75 gives true.
            UseCustomExchangeRate = TransactionExchangeRate != CurrencyExchangeRate;
            _transactionAmounts = transactionAmounts;
            TransactionExchangeRateLastUpdatedUTC = CurrencyLookup.RetrievedExchangeRateLastUpdated;
        }

        /// <summary>
        /// Gets/sets the currency exchange rate lookup.
        /// </summary>
        public UICurrencyLookup CurrencyLookup
        {
            get
            {
                return _currencyLookup;
            }
            set
            {
                if (_currencyLookup == value)
                {
                    return;
                }

                _currencyLookup = value;

                // Set the current exchange rates to the manual exchange rates in the currency.
                if (_currencyLookup != null)
                {
                    // Assigns CurrencyExchangeRate first, then TransactionExchangeRate. Each
                    // raises its own change event if the value changed.
                    TransactionExchangeRate = CurrencyExchangeRate = _currencyLookup.BusinessObject.ManualExchangeRate;
                }

                OnPropertyChanged(ObjectDescriber.GetName(() => CurrencyLookup));
            }
        }

        public bool UpdateExchangeRate
        {
            // True for a non-local currency (Id not 0) whose active rate has moved away from the
            // stored manual rate.
            get { return CurrencyLookup != null && CurrencyLookup.Id != 0 && CurrencyExchangeRate != CurrencyLookup.BusinessObject.ManualExchangeRate; }
        }

        /// <summary>
        /// Gets/Sets the current active exchange rate for the currency.
        /// </summary>
        public decimal CurrencyExchangeRate
        {
            get { return _currencyExchangeRate; }
            set
            {
                // Skipping equal values avoids raising redundant change events.
                if (_currencyExchangeRate == value)
                {
                    return;
                }

                _currencyExchangeRate = value;
                OnPropertyChanged(ObjectDescriber.GetName(() => CurrencyExchangeRate));
            }
        }

        /// <summary>
        /// Gets/Sets the transaction exchange rate.
        /// </summary>
        public decimal TransactionExchangeRate
        {
            get { return _transactionExchangeRate; }
            set
            {
                if (_transactionExchangeRate == value)
                {
                    return;
                }

                _transactionExchangeRate = value;
                OnPropertyChanged(ObjectDescriber.GetName(() => TransactionExchangeRate));
            }
        }

        /// <summary>
        /// Gets/Sets the date and time the exchange rate was last updated in UTC format.
        /// </summary>
        public DateTime TransactionExchangeRateLastUpdatedUTC
        {
            get { return _transactionExchangeRateLastUpdatedUTC; }
            set
            {
                if (_transactionExchangeRateLastUpdatedUTC == value)
                {
                    return;
                }

                _transactionExchangeRateLastUpdatedUTC = value;
                OnPropertyChanged(ObjectDescriber.GetName(() => TransactionExchangeRateLastUpdatedUTC));
            }
        }

        /// <summary>
        /// Gets/Sets whether to use a custom exchange rate for this transaction.
        /// </summary>
        public bool UseCustomExchangeRate
        {
            get { return _useCustomExchangeRate; }
            set
            {
                if (_useCustomExchangeRate == value)
                {
                    return;
                }

                _useCustomExchangeRate = value;
                OnPropertyChanged(ObjectDescriber.GetName(() => UseCustomExchangeRate));
            }
        }

        /// <summary>
        /// Gets a formatted label for the transaction subtotal.
        /// </summary>
        [DependsOn("CurrencyLookup","UseCustomExchangeRate", "TransactionExchangeRate", "CurrencyExchangeRate")]
        public string LabelTransactionTotal
        {
            get
            {
                if (CurrencyLookup != null)
                {
                    // Id 0 is treated as the local currency and shows only the local total. Any
                    // other currency shows "foreign (local)".
                    return CurrencyLookup.Id == 0
                               ? GetTransactionTotalLocal()
                               : string.Format("{0} ({1})", GetTransactionTotalForeign(), GetTransactionTotalLocal());
                }
                // No currency lookup means no label.
                return "";
            }
        }

        private string GetTransactionTotalLocal()
        {
            // Calculate transaction total and apply use exchange rate (if required).
            var transactionAmount = 0.0M;
            // Uses the custom rate when the flag is set; otherwise it uses the active currency
            // rate.
            var xRate = UseCustomExchangeRate ? TransactionExchangeRate : CurrencyExchangeRate;
            // A zero rate would throw on division, so the total stays 0.00 instead.
            if (xRate != 0.0M)
            {
                // Local amount = sum / rate, rounded to cents with midpoints away from zero. For
                // example, amounts 100 and 50.5 at rate 0.75 give 150.5 / 0.75 = 200.666… →
                // 200.67.
                transactionAmount = decimal.Round(_transactionAmounts.Sum() / xRate, 2, MidpointRounding.AwayFromZero);
            }

            // Formats with two decimals followed by the local currency code, for example "200.67"
            // plus the code.
            return string.Format("{0:0.00} {1}", transactionAmount, _localCurrencyFormat.Code);
        }

        private string GetTransactionTotalForeign()
        {
            // Get a foreign transaction amount.
            var amount = _transactionAmounts.Sum(a => a);

            // The foreign total is the plain sum, not converted, shown with the currency lookup's
            // code.
            return string.Format("{0:0.00} {1}", amount, CurrencyLookup.Code);
        }
    }
}
