// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The company's in tray, kept with the company file. There is no document store online: an
    /// upload is given a key here and the document is recorded when the upload ends. A document
    /// is "Unlinked" until it is linked to a record, then "Linked".
    /// </summary>
    public class InTrayContainerService : StandInContainerService<IInTrayContainer>, IInTrayContainerService
    {
        public const string Unlinked = "Unlinked";
        public const string Linked = "Linked";

        private const string EmailAddressProperty = "InTrayEmailAddress";

        public InTrayContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IInTrayContainer> GetCompositeObjectForUnlinkedDocuments(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new InTrayContainer { Documents = Documents(d => d.Status == Unlinked).ToList() };
            return CompositeBuilder.Build<IInTrayContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public void InsertLinkedDocument(Guid documentId)
        {
            Store(documentId.ToString(), null, Linked, null);
        }

        public IInTrayDocumentUploadToS3Info BeginInTrayS3DocumentUpload()
        {
            return Record.Create<IInTrayDocumentUploadToS3Info>(new Dictionary<string, object>
            {
                { "Key", Guid.NewGuid().ToString("N") },
            });
        }

        public IDocument EndInTrayS3DocumentUpload(string key, string fileName)
        {
            return Store(key, fileName, Unlinked, null);
        }

        public IEnumerable<IDocument> GetDocumentMetadata(IEnumerable<string> documentIds)
        {
            var ids = new HashSet<string>(documentIds ?? Enumerable.Empty<string>(), StringComparer.OrdinalIgnoreCase);
            return Documents(d => ids.Contains(d.DocumentId)).ToList();
        }

        /// <summary>
        /// Marks the linked document as linked; the record it is linked to is kept on it.
        /// </summary>
        public void LinkDocument(ILinkedDocument linkedDocument)
        {
            LinkDocument(Data, linkedDocument);
        }

        /// <summary>
        /// Marks the stored document the linked document names as linked to its record (its
        /// EventUid); a finding when no such document is stored.
        /// </summary>
        public static IList<IValidationResult> LinkDocument(CompanyFileData data, ILinkedDocument linkedDocument)
        {
            return Mark(data, linkedDocument, Linked, Record.Get<object>(linkedDocument, "EventUid"));
        }

        /// <summary>
        /// Takes the stored document the linked document names off its record: it is unlinked again.
        /// </summary>
        public static IList<IValidationResult> UnlinkDocument(CompanyFileData data, ILinkedDocument linkedDocument)
        {
            return Mark(data, linkedDocument, Unlinked, null);
        }

        private static IList<IValidationResult> Mark(CompanyFileData data, ILinkedDocument linkedDocument, string status, object linkedTo)
        {
            var document = Document(data, Convert.ToString(Record.Get<object>(linkedDocument, "DocumentId")));
            if (document == null)
            {
                return new List<IValidationResult> { ValidationFinding.Error(linkedDocument, "DocumentId", RuleCode.RecordMissing) };
            }
            document.Status = status;
            Record.Set(document, "LinkedTo", linkedTo);
            data.Save(SetType.InTrayDocument, document);
            return new List<IValidationResult>();
        }

        /// <summary>
        /// The stored document with the id, or null.
        /// </summary>
        public static IDocument Document(CompanyFileData data, string documentId)
        {
            return Stored(data, d => string.Equals(d.DocumentId, documentId, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        /// <summary>
        /// How many stored documents belong to each uid: attached under the relationship key (any
        /// key when none is given) or linked to the record with the uid.
        /// </summary>
        public static Dictionary<string, int> CountDocuments(CompanyFileData data, string relationshipKey, IEnumerable<string> uids)
        {
            var documents = Stored(data, d => true).ToList();
            return (uids ?? Enumerable.Empty<string>()).Where(u => u != null).Distinct().ToDictionary(u => u, u => documents.Count(d =>
                (Same(Record.Get<object>(d, "RelationshipUid"), u) && (relationshipKey == null || Record.Get<string>(d, "RelationshipKey") == relationshipKey))
                || Same(Record.Get<object>(d, "LinkedTo"), u)));
        }

        private static bool Same(object uid, string value)
        {
            return uid != null && string.Equals(Convert.ToString(uid), value, StringComparison.OrdinalIgnoreCase);
        }

        public void DeleteDocument(string documentId)
        {
            foreach (var document in Documents(d => string.Equals(d.DocumentId, documentId, StringComparison.OrdinalIgnoreCase)).ToList())
            {
                Data.Delete(SetType.InTrayDocument, document.Id);
            }
        }

        /// <summary>
        /// The address documents are e-mailed to; made the first time it is asked for.
        /// </summary>
        public string GetUniqueEmailAddress()
        {
            return Data.GetProperty(EmailAddressProperty) as string ?? RegenerateUniqueEmailAddress();
        }

        public string RegenerateUniqueEmailAddress()
        {
            var address = "intray." + Guid.NewGuid().ToString("N").Substring(0, 12) + "@documents.invalid";
            Data.SetProperty(EmailAddressProperty, address);
            return address;
        }

        protected override IInTrayContainer Load(int? id)
        {
            return new InTrayContainer { Documents = Documents(d => !id.HasValue || d.Id == id.Value).ToList() };
        }

        /// <summary>
        /// Documents are changed through the calls above, not by saving the container.
        /// </summary>
        protected override void Save(IInTrayContainer container)
        {
        }

        /// <summary>
        /// The stored documents that match, in the order received.
        /// </summary>
        protected IEnumerable<IDocument> Documents(Func<IDocument, bool> match)
        {
            return Stored(Data, match);
        }

        private static IEnumerable<IDocument> Stored(CompanyFileData data, Func<IDocument, bool> match)
        {
            return data.List<IDocument>(SetType.InTrayDocument).Where(match).OrderBy(d => d.ReceivedOn).ThenBy(d => d.Id);
        }

        /// <summary>
        /// Records a document; the file's content is kept when it came with the call.
        /// </summary>
        protected IDocument Store(string documentId, string fileName, string status, byte[] content, AttachmentRelationship relationship = null)
        {
            var document = Record.Create<IDocument>(new Dictionary<string, object>
            {
                { nameof(IDocument.DocumentId), documentId },
                { nameof(IDocument.FileName), fileName },
                { nameof(IDocument.Name), System.IO.Path.GetFileNameWithoutExtension(fileName ?? string.Empty) },
                { nameof(IDocument.Status), status },
                { nameof(IDocument.ReceivedOn), DateTime.Now },
                { "Content", content },
                { "RelationshipKey", relationship?.RelationshipKey },
                { "RelationshipUid", relationship?.Uid },
            });
            var id = Data.Save(SetType.InTrayDocument, document);
            return Data.Get<IDocument>(SetType.InTrayDocument, id);
        }
    }
}
