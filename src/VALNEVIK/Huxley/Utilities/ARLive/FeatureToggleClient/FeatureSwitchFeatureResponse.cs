using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VALNEVIK.Huxley.Utilities.ARLive.FeatureToggleClient
{
    /// <summary>
    /// The state of one feature switch as the feature toggle service returns it: whether it is on,
    /// and the settings that go with it.
    /// </summary>
    [DataContract]
    public class FeatureSwitchFeatureResponse
    {
        [DataMember(Name = "isEnabled")]
        public bool IsEnabled { get; set; }

        [DataMember(Name = "settings")]
        public Dictionary<string, object> Settings { get; set; }
    }
}
