/*
 * Extends the IRecordJournalContainer business context with a read-only updated id, reversal and
 * action-id loaders, and record counts for a summary view. It also offers document linking: link,
 * unlink, listing for a container, and metadata lookup by document id.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IRecordJournalContext : IUIContainerBusinessContext<IRecordJournalContainer>
    {
        int? UpdatedId { get; }

        IRecordJournalContainer GetReversalContainerObject(int id);

        IRecordJournalContainer GetContainerObjectByActionId(int actionId);


        /// <summary>
        /// Gets the count of records for the summary view.
        /// </summary>
        /// <param name="uid"> The unique identifier.</param>
        /// <returns>The record counts.</returns>
        Dictionary<string, int> GetCount(string uid);

        /// <summary>
        /// Linking and unlinking return validation results rather than a bool, so callers read the
        /// sequence to learn the outcome.
        /// </summary>
        IEnumerable<IValidationResult> LinkDocument(ILinkedDocument document);

        IEnumerable<IValidationResult> UnlinkDocument(ILinkedDocument document);

        /// <summary>
        /// Takes the whole journal container rather than an id to find its linked documents.
        /// </summary>
        IConveyLinkedDocumentsContainer GetLinkedDocuments(IRecordJournalContainer container);

        IDocument GetDocumentMetadata(string documentId);
    }
}
