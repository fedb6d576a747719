/*
 * Plain data holder for one in-tray item: a count, the document and its identifier, thumbnail,
 * relationship, file size and type.
 */
using System.Drawing;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    public class InTrayNotification
    {
        public int Count { get; set; }
        public string DocumentUid { get; set; }
        public IDocument Document { get; set; }
        public Image Thumbnail { get; set; }
        public AttachmentRelationship Relationship { get; set; }
        public string FileSize { get; set; }
        public string FileType { get; set; }
    }
}
