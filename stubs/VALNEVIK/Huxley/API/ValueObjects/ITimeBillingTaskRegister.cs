// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.ValueObjects
{
    public interface ITimeBillingTaskRegister
    {
        decimal Units { get; set; }

        decimal Sales { get; set; }

        decimal CostOfSales { get; set; }

        int Month { get; set; }
    }
}
