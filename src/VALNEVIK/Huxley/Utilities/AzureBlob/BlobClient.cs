/*
 * Copies a stream to or from a blob container, which is a folder on this machine when the
 * container URI is a file URI and a storage service over HTTP otherwise. An upload always writes
 * one blob named upload.zip, so a later upload to the same container writes over the earlier one.
 * A download takes one blob: in a folder, the first file by ordinal name; over HTTP, the first
 * Name in the container's listing XML. BlobUri and AddQuery build each request address and append
 * the shared access key as its query.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace VALNEVIK.Huxley.Utilities.AzureBlob
{
    /// <summary>
    /// Blob containers over the storage REST protocol: a blob is put whole, a container lists its
    /// blobs by name. A container given as a file URI is a folder on this machine.
    /// </summary>
    public class BlobClient : IBlobClient
    {
        public const string UploadBlobName = "upload.zip";

        public void UploadBlobStream(string containerUri, string sharedAccessKey, Stream content)
        {
            var container = new Uri(containerUri);
            if (container.IsFile)
            {
                // Creating a folder that already exists does nothing, so an upload works both the
                // first time and later.
                Directory.CreateDirectory(container.LocalPath);
                using (var file = File.Create(Path.Combine(container.LocalPath, UploadBlobName)))
                {
                    content.CopyTo(file);
                }
                return;
            }

            var request = WebRequest.Create(BlobUri(containerUri, UploadBlobName, sharedAccessKey));
            request.Method = "PUT";
            // A put must state the blob type; BlockBlob stores the whole body as a single blob.
            request.Headers.Add("x-ms-blob-type", "BlockBlob");
            using (var body = request.GetRequestStream())
            {
                content.CopyTo(body);
            }
            // GetResponse sends the request and throws on an error status. The response is
            // disposed at once, because only success is needed.
            request.GetResponse().Dispose();
        }

        public void DownloadFirstBlobFromContainerToStream(string containerUri, string sharedAccessKey, Stream target)
        {
            var container = new Uri(containerUri);
            if (container.IsFile)
            {
                // Ordinal order does not depend on culture. Only files are listed, so subfolders
                // are never chosen.
                var first = Directory.GetFiles(container.LocalPath).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal).FirstOrDefault();
                if (first == null)
                {
                    throw new FileNotFoundException("The container holds no blob.", containerUri);
                }
                using (var file = File.OpenRead(first))
                {
                    file.CopyTo(target);
                }
                return;
            }

            string name;
            using (var client = new WebClient())
            {
                var listing = XDocument.Parse(client.DownloadString(AddQuery(containerUri + "?restype=container&comp=list", sharedAccessKey)));
                name = listing.Descendants("Blob").Select(b => (string)b.Element("Name")).FirstOrDefault();
            }
            if (name == null)
            {
                throw new FileNotFoundException("The container holds no blob.", containerUri);
            }

            using (var response = WebRequest.Create(BlobUri(containerUri, name, sharedAccessKey)).GetResponse())
            using (var body = response.GetResponseStream())
            {
                body.CopyTo(target);
            }
        }

        private static string BlobUri(string containerUri, string blobName, string sharedAccessKey)
        {
            // The trailing slash is trimmed so the path has no double slash. The name is escaped
            // so a space or ? stays part of the path.
            return AddQuery(containerUri.TrimEnd('/') + "/" + Uri.EscapeDataString(blobName), sharedAccessKey);
        }

        private static string AddQuery(string uri, string sharedAccessKey)
        {
            if (string.IsNullOrEmpty(sharedAccessKey))
            {
                return uri;
            }
            // A key given with or without its leading ? joins with & after an existing query, such
            // as the listing's restype, and otherwise with ?.
            return uri + (uri.Contains("?") ? "&" : "?") + sharedAccessKey.TrimStart('?');
        }
    }
}
