// Business-layer stand-in.
namespace VALNEVIK.Huxley.Utilities.ARLive.ABN
{
    /// <summary>
    /// Online-service stand-in: the business number register is not reached from here, so every
    /// number comes back not checked.
    /// </summary>
    public class AbnOnLineValidator : IAbnOnLineValidator
    {
        public AbnOnLineInformation GetAbnOnLineInformation(string abn)
        {
            return new AbnOnLineInformation { Status = AbnOnLineStatus.NotChecked };
        }
    }
}
