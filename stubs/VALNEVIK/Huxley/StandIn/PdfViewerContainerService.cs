// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Shows documents of the company's in tray. The document stores behind the three ways of
    /// fetching are one store here: each finds the in-tray document by its document id.
    /// </summary>
    public class PdfViewerContainerService : StandInContainerService<IPdfViewerContainer>, IPdfViewerContainerService
    {
        public PdfViewerContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IPdfViewerContainer GetCompositeObjectByDocumentIdViaBillFlow(string documentId)
        {
            return Find(documentId);
        }

        public IPdfViewerContainer GetCompositeObjectByDocumentIdViaAlexandria(string documentId)
        {
            return Find(documentId);
        }

        public IPdfViewerContainer GetCompositeObjectByDocumentIdViaAlexandriaOriginal(string documentId)
        {
            return Find(documentId);
        }

        protected override IPdfViewerContainer Load(int? id)
        {
            var document = id.HasValue ? Data.Get<object>(SetType.InTrayDocument, id.Value) : null;
            return document == null ? null : Container(document);
        }

        /// <summary>
        /// Documents are not changed from the viewer.
        /// </summary>
        protected override void Save(IPdfViewerContainer container)
        {
        }

        private IPdfViewerContainer Find(string documentId)
        {
            var document = Data.Find<object>(SetType.InTrayDocument,
                d => string.Equals(Convert.ToString(Record.Get<object>(d, "DocumentId")), documentId, StringComparison.OrdinalIgnoreCase));
            return document == null ? null : Container(document);
        }

        private static IPdfViewerContainer Container(object document)
        {
            return new PdfViewerContainer
            {
                DocumentId = Convert.ToString(Record.Get<object>(document, "DocumentId")),
                FileName = Record.Get<string>(document, "FileName"),
                Content = Record.Get<byte[]>(document, "Content"),
            };
        }
    }
}
