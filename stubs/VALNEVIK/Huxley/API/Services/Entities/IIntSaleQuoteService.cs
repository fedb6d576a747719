// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    public interface IIntSaleQuoteService : IBusinessObjectService<ISaleQuote>
    {
        ISaleQuoteFreightLine GetNewFreightLine();
    }
}
