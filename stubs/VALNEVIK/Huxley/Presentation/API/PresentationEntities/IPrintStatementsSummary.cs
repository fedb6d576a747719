// Business-layer stand-in.
using System.Collections.Generic;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPrintStatementsSummary
    {
        int Id { get; }
        string Payee { get; }
        decimal Balance { get; }
        IEnumerable<int> BusinessEventIds { get; }
    }
}
