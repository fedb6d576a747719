// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// How imported records are matched to stored ones.
    /// </summary>
    public enum IdentifyBy
    {
    }
}
