// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.ValueObjects
{
    public interface ICardPaymentDetails : IPaymentDetails
    {
        string AuthorisationCode { get; set; }
        string CardName { get; set; }
        string CardNumber { get; set; }
    }
}
