// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface IFeatureToggleContainerService : IServiceBase
    {
        /// <summary>
        /// The settings of the requested feature by name, or null when the feature is unknown.
        /// </summary>
        IDictionary<string, object> GetFeatureSettings(FeatureToggleContainer featureToggleContainer);
    }
}
