// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.TimeBilling
{
    public interface IActivityService : IBusinessObjectService<IActivity>
    {
        decimal GetDefaultRate(int activityId, int? providerCardId, int? customerId);
    }
}
