// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public class PdfViewerContainer : IPdfViewerContainer
    {
        public string DocumentId { get; set; }
        
        public string FileName { get; set; }
        
        public byte[] Content { get; set; }
    }
}
