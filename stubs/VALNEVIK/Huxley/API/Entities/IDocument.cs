// Business-layer stand-in.
using System;
using System.Drawing;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A document in the company's in tray or attached to a record.
    /// </summary>
    public interface IDocument : IAggregateRoot
    {
        string Name { get; set; }

        Image SourceImage { get; set; }

        string FileName { get; set; }

        string Status { get; set; }

        string DocumentId { get; set; }

        DateTime ReceivedOn { get; set; }

        IInTrayDocumentData InTrayData { get; set; }

        string AttachmentId { get; set; }
    }
}
