// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IJournalLine : IBusinessObject
    {
        int? AccountId { get; set; }
        int? JobId { get; set; }
        string Description { get; set; }
        IMutableAmount Amount { get; }
        decimal AmountForeign { get; set; }
        bool IsCredit { get; set; }
        IJournalTransaction JournalParent { get; }
        bool Cleared { get; set; }
        DateTime? ReconciledDate { get; set; }
    }
}
