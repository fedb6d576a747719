// Business-layer stand-in.
namespace AR.Common.Configuration
{
    /// <summary>
    /// The online client's settings: how long to wait for an online restore and how often to ask.
    /// </summary>
    public class CloudClientConfigurationSection
    {
        public static CloudClientConfigurationSection Configuration { get; } = new CloudClientConfigurationSection();

        public int RestoreCompanyFileTimeoutSeconds { get; set; } = 600;

        public int RestoreCompanyFilePollFrequencySeconds { get; set; } = 5;
    }
}
