// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ISettleSaleReturnEventLineBase : IBusinessObject
    {
    }
}
