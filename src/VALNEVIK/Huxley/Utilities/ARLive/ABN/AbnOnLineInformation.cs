namespace VALNEVIK.Huxley.Utilities.ARLive.ABN
{
    /// <summary>
    /// The answer of an online business-number look-up.
    /// </summary>
    public class AbnOnLineInformation
    {
        public AbnOnLineInformation(string abn, AbnOnLineStatus status)
        {
            Abn = abn;
            Status = status;
        }

        public string Abn { get; }

        public AbnOnLineStatus Status { get; }
    /// What the online lookup found for one business number.
    /// </summary>
    public class AbnOnLineInformation
    {
        public AbnOnLineStatus Status { get; set; }
    }
}
