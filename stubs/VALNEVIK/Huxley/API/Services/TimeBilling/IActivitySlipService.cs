// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.TimeBilling
{
    public interface IActivitySlipService : IBusinessObjectService<IActivitySlip>
    {
        IActivitySlip GetNewItem();

        decimal GetCostPerHourByCardId(int cardId);
    }
}
