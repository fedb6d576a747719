/*
 * Holds a currency's id, code and exchange rate, which are set only through a constructor and are
 * read-only from outside. The three-argument constructor leaves RetrievedExchangeRateLastUpdated
 * at DateTime.MinValue and UseCustomExchangeRate at false.
 */
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.Currency
{
    public class UICurrencyInfo
    {
        public UICurrencyInfo(int currencyId, string currencyCode, decimal exchangeRate)
        {
            CurrencyId = currencyId;
            CurrencyCode = currencyCode;
            ExchangeRate = exchangeRate;
        }

        /// <summary>
        /// Sets all five properties. Use this constructor when the caller knows when the rate was
        /// retrieved and whether the custom-rate flag applies.
        /// </summary>
        public UICurrencyInfo(int currencyId, string currencyCode, decimal exchangeRate, DateTime retrievedExchangeRateLastUpdated, bool useCustomExchangeRate)
        {
            CurrencyId = currencyId;
            CurrencyCode = currencyCode;
            ExchangeRate = exchangeRate;
            RetrievedExchangeRateLastUpdated = retrievedExchangeRateLastUpdated;
            UseCustomExchangeRate = useCustomExchangeRate;
        }

        public int CurrencyId { get; private set; }

        public string CurrencyCode { get; private set; }

        public decimal ExchangeRate { get; private set; }

        public DateTime RetrievedExchangeRateLastUpdated { get; private set; }

        public bool UseCustomExchangeRate { get; private set; }
    }
}
