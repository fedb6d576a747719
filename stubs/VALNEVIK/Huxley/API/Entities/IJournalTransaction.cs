// Business-layer stand-in.
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IJournalTransaction : IBusinessObject
    {
        SourceJournalType JournalType { get; }
        DateTime? DateOccurred { get; set; }
        bool Is13Period { get; set; }
        DateTime? DatePosted { get; }
        bool IsPostedToAccounts { get; }
        string Description { get; set; }
        string EventIdentifier { get; }
        int? BusinessEventId { get; }
        int? GroupId { get; }
        IList<IJournalLine> JournalLines { get; }
        IAmount Balance { get; }
    }
}
