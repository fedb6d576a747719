// Business-layer stand-in.
using System;
using System.Drawing;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A document received into the in tray.
    /// </summary>
    public interface IInTrayDocument : IBusinessObject
    {
        string Name { get; set; }
        
        Image SourceImage { get; set; }
        
        string FileName { get; set; }
        
        string Status { get; set; }
        
        string DocumentId { get; set; }
        
        DateTime ReceivedOn { get; set; }
        
        IInTrayDocumentOcrData OcrData { get; set; }
    }
}
