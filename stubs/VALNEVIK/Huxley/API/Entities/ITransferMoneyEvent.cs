// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ITransferMoneyEvent : IAggregateRoot
    {
        int? FromAccountId { get; set; }
        int? ToAccountId { get; set; }
        DateTime DateOccurred { get; set; }
        string Memo { get; set; }
        string EventId { get; set; }
        string StatementText { get; set; }
        decimal Amount { get; set; }
        int? CategoryId { get; set; }
        bool IsElectronicallyProcessed { get; set; }
        bool DateOccurredIs13Period { get; }
    }
}
