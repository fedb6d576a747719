using System.Globalization;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public static class CultureHelper
    {
        /// <summary>
        /// The culture an amount is shown in, as a copy the caller may change: for a foreign amount
        /// a culture of its currency, in the user's language where one is; otherwise the user's
        /// current culture.
        /// </summary>
        public static CultureInfo GetCultureInfo(IUIAmount amount)
        {
            var code = (amount.ForeignCurrency as IUIObject<ICurrency>)?.BusinessObject?.Code;
            var culture = string.IsNullOrEmpty(code) ? null : CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .Where(c => new RegionInfo(c.Name).ISOCurrencySymbol == code)
                .OrderBy(c => c.TwoLetterISOLanguageName == CultureInfo.CurrentCulture.TwoLetterISOLanguageName ? 0 : 1)
                .ThenBy(c => c.Name)
                .FirstOrDefault();
            return (CultureInfo)(culture ?? CultureInfo.CurrentCulture).Clone();
        }
    }
}
