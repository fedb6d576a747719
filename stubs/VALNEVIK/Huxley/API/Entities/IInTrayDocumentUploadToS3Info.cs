// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// Where a document is to be uploaded to the in tray.
    /// </summary>
    public interface IInTrayDocumentUploadToS3Info
    {
    }
}
