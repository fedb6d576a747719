// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class ApplyToSaleContainer : IApplyToSaleContainer
    {
        public ISettleSaleReturnEvent SettleSaleReturnEvent { get; set; }
    }
}
