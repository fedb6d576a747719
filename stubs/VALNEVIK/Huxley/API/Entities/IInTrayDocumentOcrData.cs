// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// What character recognition read from an in-tray document.
    /// </summary>
    public interface IInTrayDocumentOcrData
    {
    }
}
