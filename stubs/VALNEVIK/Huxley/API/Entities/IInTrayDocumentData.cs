// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// What was read from an in-tray document.
    /// </summary>
    public interface IInTrayDocumentData
    {
    }
}
