using System.Globalization;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public static class CultureHelper
    {
        /// <summary>
        /// The culture an amount is shown in: the user's current culture, as a copy the caller may
        /// change.
        /// </summary>
        public static CultureInfo GetCultureInfo(IUIAmount amount)
        {
            return (CultureInfo)CultureInfo.CurrentCulture.Clone();
        }
    }
}
