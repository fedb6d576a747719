using System.Globalization;
using System.Reflection;
using System.Resources;

namespace VALNEVIK.Huxley.UI.Resources
{
    /// <summary>
    /// Finds a text of <see cref="Languages"/> by its key; null when there is no such key.
    /// </summary>
    public class LanguagesResourceManager : ResourceManager
    {
        public override string GetString(string name)
        {
            return GetString(name, null);
        }

        public override string GetString(string name, CultureInfo culture)
        {
            var field = typeof(Languages).GetField(name ?? string.Empty, BindingFlags.Public | BindingFlags.Static);
            return field?.GetValue(null) as string;
        }
    }
}
