namespace VALNEVIK.Huxley.UI.Model.Feature
{
    using VALNEVIK.Huxley.Utilities.ARLive.FeatureToggleClient;
    using System.Runtime.Serialization;

    /// <summary>
    /// Adds the switch name so that a list read from JSON can be matched by name; the state and
    /// settings come from the service response type.
    /// </summary>
    public class FeatureSwitchDto : FeatureSwitchFeatureResponse
    {
        /// <summary>
        /// Gets or sets the feature switch name.
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }
    }
}
