// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities.TimeBilling
{
    public enum TimeBillingSaleType
    {
        Activity,
        Item,
    }
}
