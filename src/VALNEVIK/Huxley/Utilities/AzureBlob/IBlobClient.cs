using System.IO;

namespace VALNEVIK.Huxley.Utilities.AzureBlob
{
    /// <summary>
    /// Moves files to and from online blob containers reached by a shared access key.
    /// </summary>
    public interface IBlobClient
    {
        void UploadBlobStream(string containerUri, string sharedAccessKey, Stream content);

        void DownloadFirstBlobFromContainerToStream(string containerUri, string sharedAccessKey, Stream target);
    }
}
