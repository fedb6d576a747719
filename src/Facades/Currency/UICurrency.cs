/*
 * Wraps a currency entity for the UI, passing code, name, rates and the active flag through to it.
 * ExchangeRate and IsVisible are aliases that read and write ManualExchangeRate and IsActive, and
 * their mapping attributes tie them to those same business fields. IsLocalConversion lives only on
 * this wrapper. The two last-updated timestamps are read-only here.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Currency
{
    public class UICurrency : UIEntity<VALNEVIK.Huxley.API.Entities.ICurrency>, IUICurrency
    {
        public UICurrency(VALNEVIK.Huxley.API.Entities.ICurrency currency) : base(currency)
        {
        }

        public string Code
        {
            get { return BusinessObject.Code; }
            set { BusinessObject.Code = value; }
        }

        public string Name
        {
            get { return BusinessObject.Name; }
            set { BusinessObject.Name = value; }
        }

        public decimal ManualExchangeRate
        {
            get { return BusinessObject.ManualExchangeRate; }
            set { BusinessObject.ManualExchangeRate = value; }
        }

        /// <summary>
        /// Alias of ManualExchangeRate; a write here changes the same business field.
        /// </summary>
        [BusinessEntityPropertyMapping("ManualExchangeRate")]
        public decimal ExchangeRate
        {
            get { return ManualExchangeRate; }
            set { ManualExchangeRate = value; }
        }

        public decimal RetrievedExchangeRate
        {
            get { return BusinessObject.RetrievedExchangeRate; }
            set { BusinessObject.RetrievedExchangeRate = value; }
        }

        public bool IsActive
        {
            get { return BusinessObject.IsActive; }
            set { BusinessObject.IsActive = value; }
        }

        /// <summary>
        /// Alias of IsActive, so hiding a currency deactivates it.
        /// </summary>
        [BusinessEntityPropertyMapping("IsActive")]
        public bool IsVisible
        {
            get { return IsActive; }
            set { IsActive = value; }
        }

        /// <summary>
        /// Kept only in the wrapper, so a new UICurrency around the same entity starts with false.
        /// </summary>
        public bool IsLocalConversion { get; set; }

        /// <summary>
        /// No setter, so these timestamps can only change through the business object.
        /// </summary>
        public System.DateTime ManualExchangeRateLastUpdated
        {
            get { return BusinessObject.ManualExchangeRateLastUpdated; }
        }

        public System.DateTime RetrievedExchangeRateLastUpdated
        {
            get { return BusinessObject.RetrievedExchangeRateLastUpdated; }
        }
    }
}
