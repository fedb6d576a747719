// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.CompanyFile.ImportExport
{
    public interface IBackupManager
    {
    }
}
