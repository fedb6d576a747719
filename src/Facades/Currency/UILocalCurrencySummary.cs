/*
 * Presents the local currency's summary read-only, passing name, code, rate and Id through from
 * ILocalCurrencySummary. It mirrors UICurrencySummary, except that the rate is a double rather
 * than a decimal and there is no visibility property.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Currency
{
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UILocalCurrencySummary : UIObject<ILocalCurrencySummary>
    {
        public UILocalCurrencySummary(ILocalCurrencySummary currencySummary) : base(currencySummary) { }

        public string Name
        {
            get
            {
                return BusinessObject.Name;
            }
        }

        public string Code
        {
            get
            {
                return BusinessObject.Code;
            }
        }

        public double ExchangeRate
        {
            get
            {
                return BusinessObject.ExchangeRate;
            }
        }

        /// <summary>
        /// Stored on this wrapper alone, and false until a caller sets it.
        /// </summary>
        public bool IsLocalCurrency { get; set; }

        public int Id
        {
            get
            {
                return BusinessObject.Id;
            }
        }

        public override int? GetIdentity()
        {
            return Id;
        }
    }
}
