// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.DTO
{
    /// <summary>
    /// A pay run's filter, payment date and pay period.
    /// </summary>
    public interface IPayRunParameters
    {
        IPayRunFilter Filter { get; set; }
        DateTime PaymentDate { get; set; }
        DateTime PayPeriodStart { get; set; }
        DateTime PayPeriodEnd { get; set; }
        IPayRunLeaveInAdvance LeaveInAdvance { get; set; }
        DateTime? TaxTableRevisionDate { get; set; }
    }
}
