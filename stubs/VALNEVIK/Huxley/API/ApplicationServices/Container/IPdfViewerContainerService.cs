// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// Fetches a document by its id from where it is stored.
    /// </summary>
    public interface IPdfViewerContainerService : IObjectContainerBusinessService<IPdfViewerContainer>
    {
        IPdfViewerContainer GetCompositeObjectByDocumentIdViaBillFlow(string documentId);
        
        IPdfViewerContainer GetCompositeObjectByDocumentIdViaAlexandria(string documentId);
        
        IPdfViewerContainer GetCompositeObjectByDocumentIdViaAlexandriaOriginal(string documentId);
    }
}
