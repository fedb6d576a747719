// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// A document to show as a PDF.
    /// </summary>
    public interface IPdfViewerContainer : IObjectContainer
    {
        string DocumentId { get; set; }
        
        string FileName { get; set; }
        
        byte[] Content { get; set; }
    }
}
