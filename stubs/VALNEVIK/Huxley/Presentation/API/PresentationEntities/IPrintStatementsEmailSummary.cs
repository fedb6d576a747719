// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPrintStatementsEmailSummary : IEntity
    {
        string Payee { get; }
        decimal Balance { get; }
        Guid PayeeUID { get; }
        string EmailAddress1 { get; }
        string EmailAddress2 { get; }
        string EmailAddress3 { get; }
        string EmailAddress4 { get; }
        string EmailAddress5 { get; }
    }
}
