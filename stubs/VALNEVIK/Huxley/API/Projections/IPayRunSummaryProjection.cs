// Business-layer stand-in.
using VALNEVIK.Huxley.API.Enums.Payroll;

namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// The pays a pay run recorded for one payment method: how many and their total.
    /// </summary>
    public interface IPayRunSummaryProjection
    {
        PaymentMethodEmployee PaymentMethod { get; set; }
        int TotalCount { get; set; }
        decimal TotalAmount { get; set; }
        int? AccountId { get; set; }
    }
}
