/*
 * Exposes in-tray document operations: loading unlinked documents, beginning and ending S3
 * uploads, looking up metadata, linking and deleting documents, and reading or regenerating the
 * unique email address. Only GetCompositeObjectForUnlinkedDocuments goes through
 * InvokeContainerGet and the cache state. Every other method calls the container service directly
 * and leaves the held container alone.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using System.Collections.Generic;

    using VALNEVIK.Huxley.API.ApplicationServices.Container;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Framework.Exception;
    using System;

    public class InTrayContext : 
        Base.UIContextBusinessContainer<IInTrayContainer, IInTrayContainerService>, IInTrayContext
    {
        public InTrayContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IInTrayContainer GetEmptyContainer()
        {
            return new InTrayContainer();
        }

        public void InsertLinkedDocument(Guid documentId)
        {
            ContainerService.InsertLinkedDocument(documentId);
        }

        public IInTrayContainer GetCompositeObjectForUnlinkedDocuments()
        {
            InvokeContainerGet(() => ContainerService.GetCompositeObjectForUnlinkedDocuments(GetCacheState()));

            // If the fetch leaves no container, this method throws a HuxleyUIException with
            // ContainerCannotGetObject instead of returning null, so callers never get null from
            // it.
            IInTrayContainer inTrayContainer = GetContainerObject();

            // Below condition shouldn't happen since we need all loaded documents to display in masonry. 
            if (inTrayContainer != null)
            {
                return inTrayContainer;
            }

            throw new HuxleyUIException(UIExceptionCode.ContainerCannotGetObject);
        }

        public IInTrayDocumentUploadToS3Info BeginS3Upload()
        {
            return ContainerService.BeginInTrayS3DocumentUpload();
        }

        /// <summary>
        /// The method takes its arguments as (filename, key) but passes them to the service as
        /// (key, filename). Callers must use this method's order.
        /// </summary>
        public IDocument EndS3Upload(string filename, string key)
        {
            return ContainerService.EndInTrayS3DocumentUpload(key, filename);
        }

        public IEnumerable<IDocument> GetMetadata(IEnumerable<string> documentIds)
        {
            return ContainerService.GetDocumentMetadata(documentIds);
        }

        public void LinkDocument(ILinkedDocument linkedDocument)
        {
            ContainerService.LinkDocument(linkedDocument);
        }

        public void DeleteDocument(string documentId)
        {
            ContainerService.DeleteDocument(documentId);
        }

        /// <summary>
        /// Reads the current address. RegenerateUniqueEmailAddress below asks the service for a new
        /// one and returns it.
        /// </summary>
        public string GetUniqueEmailAddress()
        {
            return ContainerService.GetUniqueEmailAddress();
        }

        public string RegenerateUniqueEmailAddress()
        {
            return ContainerService.RegenerateUniqueEmailAddress();
        }
    }
}
