// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.ValueObjects
{
    public interface ITerm
    {
        double ChargeForLatePayment { get; set; }
        double DiscountForEarlyPayment { get; set; }
        int NumberOfDaysForBalanceDue { get; set; }
        int NumberOfDaysForDiscount { get; set; }
        TermsPaymentType PaymentType { get; set; }
    }
}
