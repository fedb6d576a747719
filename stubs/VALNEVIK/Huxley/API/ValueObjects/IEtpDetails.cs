// Business-layer stand-in.
using VALNEVIK.Huxley.API.Enums.Payroll;
using System;

namespace VALNEVIK.Huxley.API.ValueObjects
{
    /// <summary>
    /// Details of an employment termination payment.
    /// </summary>
    public interface IEtpDetails
    {
        DateTime PaymentDate { get; set; }
        bool IsTransitional { get; set; }
        bool IsFromEarlyIncomeYear { get; set; }
        DeathBenefitType DeathBenefit { get; set; }
        EtpCodeType? EtpCode { get; set; }
    }
}
