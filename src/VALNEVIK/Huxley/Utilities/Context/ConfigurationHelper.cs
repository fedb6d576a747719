using System;
using System.ComponentModel;
using System.Configuration;

namespace VALNEVIK.Huxley.Utilities.Context
{
    public static class ConfigurationHelper
    {
        /// <summary>
        /// Reads an application setting as <typeparamref name="T"/>; a missing setting, or one
        /// that does not convert, gives <paramref name="defaultValue"/>.
        /// </summary>
        public static T GetAppSettingStatic<T>(string key, T defaultValue = default(T))
        {
            var text = ConfigurationManager.AppSettings[key];
            if (text == null)
                return defaultValue;

            try
            {
                var converter = TypeDescriptor.GetConverter(typeof(T));
                return (T)converter.ConvertFromInvariantString(text);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
