using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Interface for the Pdf Viewer context which is used by the PdfViewerPresenter. This is an additional context implementation which reads the file in
    /// from BillFlow which is Temporary to be moved to Alexandria IW/OW which will read from file path in the centralised storage area.
    /// </summary>
    public interface IPdfViewerContext : IUIContainerBusinessContext<IPdfViewerContainer>
    {
        /// <summary>
        /// Three ways to load the same document by id; the caller picks the source, and each takes
        /// the document id as a string.
        /// </summary>
        IPdfViewerContainer GetCompositeObjectByDocumentIdViaBillFlow(string documentId);
        IPdfViewerContainer GetCompositeObjectByDocumentIdViaAlexandria(string documentId);
        IPdfViewerContainer GetCompositeObjectByDocumentIdViaAlexandriaOriginal(string documentId);
    }
}
