// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Services.Banking
{
    public interface IBankStatementLine : IBusinessObject
    {
        DateTime Date { get; }
        decimal Amount { get; }
        string Description { get; }
        bool IsCredit { get; }
        string Reference { get; }
        string OtherParty { get; }
        string Particulars { get; }
        string Memo { get; }
        string Payee { get; }
        string Code { get; }
        string SecondaryReference { get; }
        bool Matched { get; set; }
    }
}
