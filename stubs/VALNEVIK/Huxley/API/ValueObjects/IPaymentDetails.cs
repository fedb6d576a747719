// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.ValueObjects
{
    public interface IPaymentDetails
    {
        string Notes { get; set; }
        int PaymentMethodId { get; set; }
    }
}
