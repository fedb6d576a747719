// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class SaleQuoteContainer : SaleContainer, ISaleQuoteContainer
    {
        public ISaleQuote SaleQuote { get; set; }
    }
}
