// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.MPS.ImportAssist
{
    /// <summary>
    /// A payment statement file the import assistant processed.
    /// </summary>
    public interface IImportAssistLog
    {
    }
}
