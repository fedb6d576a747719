// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// A request for the settings of one feature switch.
    /// </summary>
    public class FeatureToggleContainer
    {
        public string Feature { get; set; }

        /// <summary>
        /// Extra information the request needs; may be null.
        /// </summary>
        public string Identifier { get; set; }
    }
}
