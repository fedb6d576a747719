/*
 * Loads ledger transactions for one account under a set of optional filters, and counts the
 * attachments for transactions. The account query goes through the shared container-loading path,
 * and an empty result raises an exception instead of returning null.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Banking;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Framework.Lookup;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class TransactionJournalContext : UIContextBusinessContainer<ITransactionJournalContainer, ITransactionJournalContainerService>, ITransactionJournalContext
    {
        public TransactionJournalContext(IUICompanyFile companyFile)
            : base(companyFile)
        { }

        #region protected/private methods


        protected override ITransactionJournalContainer GetEmptyContainer()
        {
            return new TransactionJournalContainer();
        }

        #endregion

        #region ITransactionJournalContext Members
        /// <summary>
        /// Each nullable filter is passed to the service unchanged, so its meaning when null is
        /// left to the service; GetCacheState runs inside the delegate, when it executes.
        /// </summary>
        public ITransactionJournalContainer GetTransactionsByAccount(int? accountId, DateTime? dateFrom, DateTime? dateTo, SourceJournalType? sourceJournalType, string eventIdFrom, string eventIdTo, decimal? amountFrom, decimal? amountTo, string memo, Period13Options period13Options)
        {
            //Get Transactions By Account

            Func<ICompositeObject<ITransactionJournalContainer>> f = delegate { return ContainerService.GetTransactionsByAccount(GetCacheState(), accountId, dateFrom, dateTo, sourceJournalType, eventIdFrom, eventIdTo, amountFrom, amountTo, memo, period13Options); };
            InvokeContainerGet(f);
            var uiContainer = GetContainerObject();
            // A missing container is turned into a HuxleyUIException with the
            // DataAccessContainerFailedTogetObject code, so callers never receive null from this
            // method.
            if (uiContainer == null)
                throw new HuxleyUIException(UIExceptionCode.DataAccessContainerFailedTogetObject);
            return uiContainer;
        }
        #endregion
        #region ITransactionJournalContext Members


        /// <summary>
        /// Returns attachment counts keyed by string for the given transaction UIDs under one
        /// relationship key, delegating entirely to the container service.
        /// </summary>
        public IDictionary<string, int> GetAttachmentCount(string relationshipKey, IEnumerable<string> transactionUids)
        {
            return ContainerService.GetAttachmentCount(relationshipKey, transactionUids);
        }

        #endregion
    }
}
