// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Services.TimeBilling
{
    public interface IIntTimeBillingTaskRegistersService : ITimeBillingTaskRegistersService
    {
    }
}
