/*
 * Extends the ISpendMoneyContainer business context with several loaders (reversal, by action id,
 * by id, new for an optional account, new from a banking helper), a read-only saved id and event
 * id, and two settable flags. It also provides record counts for a summary view and document link,
 * unlink, listing and metadata calls.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface ISpendMoneyContext : IUIContainerBusinessContext<ISpendMoneyContainer>
    {
        int? UpdatedId { get; }
        string SavedEventId { get; }

        ISpendMoneyContainer GetReversalContainerObject(int id);

        ISpendMoneyContainer GetContainerObjectByActionId(int actionId);

        ISpendMoneyContainer GetContainerObjectById(int id);

        ISpendMoneyContainer GetNewContainerObject(int? accountId);

        /// <summary>
        /// Seeds a new container from a banking helper object instead of an optional account id.
        /// </summary>
        ISpendMoneyContainer GetNewContainerObjectBySpendMoneyHelper(ISpendMoneyHelperObject spendMoneyHelper);

        ISpendMoneyContainer GetSpendMoneyContainerById(int id);

        bool IgnoreExtraCardInfoChanges { get; set; }

        bool SaveWithReset { get; set; }

        /// <summary>
        /// Gets the count of records for the summary view.
        /// </summary>
        /// <param name="uid"> The unique identifier.</param>
        /// <returns>The record counts.</returns>
        Dictionary<string, int> GetCount(string uid);

        IEnumerable<IValidationResult> LinkDocument(ILinkedDocument document);

        IEnumerable<IValidationResult> UnlinkDocument(ILinkedDocument document);

        /// <summary>
        /// Takes the whole spend-money container rather than an id to find its linked documents.
        /// </summary>
        IConveyLinkedDocumentsContainer GetLinkedDocuments(ISpendMoneyContainer container);

        IDocument GetDocumentMetadata(string documentId);
    }
}
