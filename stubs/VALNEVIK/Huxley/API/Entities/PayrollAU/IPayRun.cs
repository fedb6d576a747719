// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    /// <summary>
    /// One processed pay run: when it pays and the period it pays for.
    /// </summary>
    public interface IPayRun : IAggregateRoot
    {
        Guid Uid { get; set; }
        DateTime PaymentDate { get; set; }
        DateTime PayPeriodStart { get; set; }
        DateTime PayPeriodEnd { get; set; }
        FrequencyOfPay PaymentFrequency { get; set; }
        decimal LeaveInAdvancePeriod { get; set; }
        decimal StandardPayPeriod { get; set; }
        bool IncludeStandardPay { get; set; }
        DateTime? TaxTableRevisionDate { get; set; }
    }
}
