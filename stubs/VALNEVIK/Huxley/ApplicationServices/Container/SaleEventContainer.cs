// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class SaleEventContainer : SaleContainer, ISaleEventContainer
    {
        public ISaleEvent SaleEvent { get; set; }
    }
}
