// Business-layer stand-in.
namespace VALNEVIK.Huxley.Utilities.ARLive.ABN
{
    /// <summary>
    /// Looks a business number up online.
    /// </summary>
    public interface IAbnOnLineValidator
    {
        AbnOnLineInformation GetAbnOnLineInformation(string abn);
    }
}
