// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.Presentation.API
{
    public interface IPresentationInventoryService : IServiceBase
    {
        double GetOnHandQuantity(int itemId);

        decimal GetCurrentValue(int itemId);

        decimal GetCommittedQuantity(int itemId);

        decimal GetOnOrderQuantity(int itemId);
    }
}
