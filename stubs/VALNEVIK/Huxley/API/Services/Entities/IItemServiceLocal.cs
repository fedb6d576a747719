// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    /// <summary>
    /// The item service run in the client's process.
    /// </summary>
    public interface IItemServiceLocal : IServiceBase
    {
        ISoldItemPriceMatrixLine GetNewSoldItemPriceMatrixLineForSoldItem();
    }
}
