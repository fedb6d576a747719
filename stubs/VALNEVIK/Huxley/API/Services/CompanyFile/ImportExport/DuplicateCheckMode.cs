// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.CompanyFile.ImportExport
{
    /// <summary>
    /// What an import does with a record already stored.
    /// </summary>
    public enum DuplicateCheckMode
    {
    }
}
