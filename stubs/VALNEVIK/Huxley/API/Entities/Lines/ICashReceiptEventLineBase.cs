// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventLineBase : IFinancialLineBase
    {
        int AccountId { get; set; }
        IMutableAmount Amount { get; }
        decimal? AmountForeign { get; set; }
        string Description { get; set; }
        int? JobId { get; set; }
    }
}
