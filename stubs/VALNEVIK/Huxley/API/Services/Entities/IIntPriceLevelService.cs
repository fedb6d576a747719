// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Entities.Lines;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    public interface IIntPriceLevelService : IBusinessObjectService<IPriceLevel>
    {

    }
}
