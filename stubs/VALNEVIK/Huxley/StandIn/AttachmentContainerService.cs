// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Documents attached to records, kept with the in tray's documents: an attachment is a
    /// linked document that carries the record it belongs to.
    /// </summary>
    public class AttachmentContainerService : InTrayContainerService, IAttachmentContainerService
    {
        public AttachmentContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// Stores the file (its content in base 64) attached to the record; the upload info tells
        /// the new document's id.
        /// </summary>
        public IAttachmentUploadInfo UploadDocument(string fileName, string contentType, string fileContent, AttachmentRelationship attachmentRelationship)
        {
            var content = string.IsNullOrEmpty(fileContent) ? null : Convert.FromBase64String(fileContent);
            var document = Store(Guid.NewGuid().ToString(), fileName, Linked, content, attachmentRelationship);
            return Record.Create<IAttachmentUploadInfo>(new Dictionary<string, object>
            {
                { "DocumentId", document.DocumentId },
                { "FileName", fileName },
            });
        }

        public ICompositeObject<IInTrayContainer> Documents(IEnumerable<IObjectSetVersion> objectSetVersions, AttachmentRelationship attachmentRelationship)
        {
            var container = new InTrayContainer
            {
                Documents = Documents(d =>
                    string.Equals(Record.Get<string>(d, "RelationshipKey"), attachmentRelationship?.RelationshipKey, StringComparison.Ordinal)
                    && Equals(Record.Get<Guid?>(d, "RelationshipUid"), attachmentRelationship?.Uid)).ToList(),
            };
            return CompositeBuilder.Build<IInTrayContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
