// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.TimeBilling
{
    public enum ActivityUnit
    {
        NoUnit,
        Hour,
        NonHourly = NoUnit,
        Hours = Hour,
    }
}
