// Business-layer stand-in.
using System;
namespace VALNEVIK.Huxley.API.Services.Banking
{
    public interface IStatementImportResult
    {
        ImportResultType Type { get; }
        string OriginalDate { get; }
        string OriginalCheque { get; }
        string OriginalPayee { get; }
        string OriginalAmount { get; }
        IBankStatementLine ImportedLine { get; }
        Exception ImportException { get; }
    }
}
