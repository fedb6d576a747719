namespace VALNEVIK.Huxley.UI.Model.Feature
{
    using VALNEVIK.Huxley.API.ApplicationServices.Container;
    using VALNEVIK.Huxley.API;
    using VALNEVIK.Huxley.UI.API.Base;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Feature provider that uses the new stack library for making requests to a service.
    /// </summary>
    /// <seealso cref="IFeatureProvider" />
    public class NewStackFeatureProvider : IFeatureProvider
    {
        private readonly IUICompanyFile _companyFile;

        /// <summary>
        /// Initializes a new instance of the <see cref="NewStackFeatureProvider" /> class.
        /// </summary>
        /// <param name="companyFile">The UI company file.</param>
        /// <exception cref="ArgumentNullException">companyFile</exception>
        public NewStackFeatureProvider(IUICompanyFile companyFile)
        {
            if (companyFile == null)
            {
                throw new ArgumentNullException("companyFile");
            }

            _companyFile = companyFile;
        }

        /// <summary>
        /// Gets the feature switch.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <param name="identifier">Additional information required when making requests. It is optional</param>
        /// <returns>Feature settings for the specified feature, and null if not found.</returns>
        public IDictionary<string, object> Get(string feature, string identifier = null)
        {
            // A blank name throws ArgumentNullException, so a page name missing from the map
            // surfaces here as an error.
            if (string.IsNullOrWhiteSpace(feature))
            {
                throw new ArgumentNullException("feature");
            }

            var featureToggleContainer = new FeatureToggleContainer { Feature = feature, Identifier = identifier };

            try
            {
                var result = _companyFile.CreateService<IFeatureToggleContainerService>().GetFeatureSettings(featureToggleContainer);

                return result;
            }
            catch (HuxleySessionTimeoutException)
            {
                return null;
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }
    }
}
