// Business-layer stand-in.
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface ITransactionJournalContainerService : IObjectContainerBusinessService<ITransactionJournalContainer>
    {
        ICompositeObject<ITransactionJournalContainer> GetTransactionsByAccount(IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId, DateTime? dateFrom, DateTime? dateTo, SourceJournalType? sourceJournalType, string eventIdFrom, string eventIdTo, decimal? amountFrom, decimal? amountTo, string memo, Period13Options period13Options);
        IDictionary<string, int> GetAttachmentCount(string relationshipKey, IEnumerable<string> transactionUids);
    }
}
