using System;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Utilities
{
    /// <summary>
    /// The display texts of enum values for the facades that import the UI model's utilities.
    /// </summary>
    public static class LocalisedTextExtensions
    {
        /// <summary>
        /// The text shown for an enum value, as <see cref="EnumHelperExtensionMethods.GetLocalisedText"/> gives it.
        /// </summary>
        public static string GetLocalisedText(this Enum value, IUIProductProfile profile = null)
        {
            return EnumHelperExtensionMethods.GetLocalisedText(value, profile);
        }
    }
}
