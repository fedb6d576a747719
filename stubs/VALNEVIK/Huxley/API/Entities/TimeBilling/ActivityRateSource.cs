// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.TimeBilling
{
    public enum ActivityRateSource
    {
        ActivityRate,
        CustomerRate,
        Employee,
    }
}
