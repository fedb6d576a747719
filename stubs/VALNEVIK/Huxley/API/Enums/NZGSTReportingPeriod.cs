// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Enums
{
    public enum NZGSTReportingPeriod
    {
    }
}
