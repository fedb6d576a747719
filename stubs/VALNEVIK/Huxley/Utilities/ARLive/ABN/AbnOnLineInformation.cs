// Business-layer stand-in.
namespace VALNEVIK.Huxley.Utilities.ARLive.ABN
{
    /// <summary>
    /// What the online lookup found for one business number.
    /// </summary>
    public class AbnOnLineInformation
    {
        public AbnOnLineStatus Status { get; set; }
    }
}
