// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.ValueObjects
{
    public interface IBankPaymentDetails : IPaymentDetails
    {
        string AccountName { get; set; }
        string AccountNumber { get; set; }
        string BankNumber { get; set; }
        string ChequeNumber { get; set; }
    }
}
