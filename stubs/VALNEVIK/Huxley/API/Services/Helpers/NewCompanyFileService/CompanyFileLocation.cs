// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService
{
    /// <summary>
    /// Where a new or migrated company file is kept.
    /// </summary>
    public enum CompanyFileLocation
    {
        Local,
        LocalSynchronise,
        Remote,
        Online,
    }
}
