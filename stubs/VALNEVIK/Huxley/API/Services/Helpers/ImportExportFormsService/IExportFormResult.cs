// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportFormsService
{
    /// <summary>
    /// What exporting one customised form gave.
    /// </summary>
    public interface IExportFormResult
    {
        bool IsExported { get; }
    }
}
