/*
 * Fetches a PDF viewer container for a document id by one of three container-service routes: bill
 * flow, Alexandria and Alexandria original. Each method returns the service result directly. None
 * of them goes through InvokeContainerGet or GetCacheState, so the base class's container is not
 * set by these calls.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using VALNEVIK.Huxley.API.ApplicationServices.Container;
    using Base;

    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.UI.API.Base;

    public class PdfViewerContext : UIContextBusinessContainer<IPdfViewerContainer, IPdfViewerContainerService>, IPdfViewerContext
    {
        public PdfViewerContext(IUICompanyFile companyFile) : base(companyFile) {}

        public IPdfViewerContainer GetCompositeObjectByDocumentIdViaBillFlow(string documentId)
        {
            return ContainerService.GetCompositeObjectByDocumentIdViaBillFlow(documentId);
        }
        public IPdfViewerContainer GetCompositeObjectByDocumentIdViaAlexandria(string documentId)
        {
            return ContainerService.GetCompositeObjectByDocumentIdViaAlexandria(documentId);
        }

        public IPdfViewerContainer GetCompositeObjectByDocumentIdViaAlexandriaOriginal(string documentId)
        {
            return ContainerService.GetCompositeObjectByDocumentIdViaAlexandriaOriginal(documentId);
        }
    }
}
