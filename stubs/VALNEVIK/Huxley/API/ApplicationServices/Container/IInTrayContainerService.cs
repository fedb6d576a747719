// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// The company's in tray: documents received, uploaded, linked to records and deleted.
    /// </summary>
    public interface IInTrayContainerService : IObjectContainerBusinessService<IInTrayContainer>
    {
        void InsertLinkedDocument(Guid documentId);
        
        ICompositeObject<IInTrayContainer> GetCompositeObjectForUnlinkedDocuments(IEnumerable<IObjectSetVersion> objectSetVersions);
        
        IInTrayDocumentUploadToS3Info BeginInTrayS3DocumentUpload();
        
        IDocument EndInTrayS3DocumentUpload(string key, string fileName);
        
        IEnumerable<IDocument> GetDocumentMetadata(IEnumerable<string> documentIds);
        
        void LinkDocument(ILinkedDocument linkedDocument);
        
        void DeleteDocument(string documentId);
        
        string GetUniqueEmailAddress();
        
        string RegenerateUniqueEmailAddress();
    }
}
