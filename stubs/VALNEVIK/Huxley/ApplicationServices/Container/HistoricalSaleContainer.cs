// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class HistoricalSaleContainer : IHistoricalSaleContainer
    {
        public ISaleEvent HistoricalSale { get; set; }
    }
}
