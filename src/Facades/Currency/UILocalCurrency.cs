/*
 * Pairs a local currency with a UICurrencyFormat supplied at construction; the format is stored
 * once and exposed read-only, and the constructor passes nothing to the base class.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Currency
{
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Interfaces;

    public class UILocalCurrency : UIObject<ILocalCurrency>, IUICurrencyWithFormat
    {
        private UICurrencyFormat _currencyFormat;

        public UILocalCurrency(UICurrencyFormat format)
        {
            _currencyFormat = format;            
        }
        public UICurrencyFormat CurrencyFormat
        {
            get
            {
                return _currencyFormat;
            }
        }
    }
}
