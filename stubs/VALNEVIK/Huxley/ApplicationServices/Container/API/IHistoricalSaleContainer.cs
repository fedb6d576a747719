// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// A sale made before the company file was started, entered as one amount owed.
    /// </summary>
    public interface IHistoricalSaleContainer : IObjectContainer
    {
        ISaleEvent HistoricalSale { get; }
    }
}
