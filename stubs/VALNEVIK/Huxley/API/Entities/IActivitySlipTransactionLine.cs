// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IActivitySlipTransactionLine : IBusinessObject
    {
        int ActivitySlipTransactionId { get; set; }

        int ActivitySlipId { get; }

        decimal Amount { get; }

        decimal Units { get; }
    }
}
