// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportFormsService
{
    /// <summary>
    /// What importing one customised form gave.
    /// </summary>
    public interface IImportFormResult
    {
        ImportResultType ResultType { get; }
    }
}
