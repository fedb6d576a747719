// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class SaleContainer : ISaleContainer
    {
        public int? SelectedCardId { get; set; }
        public decimal? SoldUnitPrice { get; set; }
        public decimal? TaxBasicPrice { get; set; }
    }
}
