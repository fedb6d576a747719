// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// What an attachment upload gave back.
    /// </summary>
    public interface IAttachmentUploadInfo
    {
    }
}
