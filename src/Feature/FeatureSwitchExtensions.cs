namespace VALNEVIK.Huxley.UI.Model.Feature
{
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.Utilities;
    using System.Collections.Generic;

    public static class FeatureSwitchExtensions
    {
        /// <summary>
        /// Converts a feature switch DTO into a model.
        /// </summary>
        /// <param name="dto">The DTO.</param>
        /// <returns>The model.</returns>
        public static IDictionary<string, object> ToModel(this FeatureSwitchDto dto)
        {
            // IsEnabled is added first; if Settings also holds an IsEnabled key, the outcome
            // depends on AddRange's handling of duplicate keys.
            var model = new Dictionary<string, object>
            {
                { "IsEnabled", dto.IsEnabled }
            };

            var settings = dto.Settings;
            // A switch with no settings still yields a model holding only IsEnabled.
            if (settings != null)
            {
                model.AddRange(settings);
            }

            return model;
        }
    }
}
