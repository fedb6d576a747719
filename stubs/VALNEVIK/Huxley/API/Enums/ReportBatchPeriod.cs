// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Enums
{
    /// <summary>
    /// The period a report batch reports on.
    /// </summary>
    public enum ReportBatchPeriod
    {
    }
}
