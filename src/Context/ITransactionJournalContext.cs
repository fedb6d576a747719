/*
 * Adds two operations to the transaction journal container context: a filtered query by account
 * and a lookup of attachment counts per transaction uid.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface ITransactionJournalContext : IUIContainerBusinessContext<ITransactionJournalContainer>
    {
        /// <summary>
        /// Filters by account, date range, source journal type, event id range and amount range,
        /// plus memo and the period 13 option, and returns a whole container.
        /// </summary>
        ITransactionJournalContainer GetTransactionsByAccount(int? accountId, DateTime? dateFrom, DateTime? dateTo, SourceJournalType? sourceJournalType, string eventIdFrom, string eventIdTo, decimal? amountFrom, decimal? amountTo, string memo, Period13Options period13Options);
        /// <summary>
        /// Results are keyed by string, and the uids are scoped by the relationship key.
        /// </summary>
        IDictionary<string, int> GetAttachmentCount(string relationshipKey, IEnumerable<string> transactionUids);
    }
}
