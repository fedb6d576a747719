// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.ValueObjects
{
    public interface IBankingDetails
    {
        string ABAAccountNumber { get; set; }
        string AccountName { get; set; }
        string AccountNumber { get; set; }
        string BankNumber { get; set; }
        string Detail1 { get; set; }
        string Detail2 { get; set; }
        string Detail3 { get; set; }
    }
}
