// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// The documents attached to records.
    /// </summary>
    public interface IAttachmentContainerService : IObjectContainerBusinessService<IInTrayContainer>
    {
        IAttachmentUploadInfo UploadDocument(string fileName, string contentType, string fileContent, AttachmentRelationship attachmentRelationship);
        
        ICompositeObject<IInTrayContainer> Documents(IEnumerable<IObjectSetVersion> objectSetVersions, AttachmentRelationship attachmentRelationship);
        
        void DeleteDocument(string documentId);
    }
}
