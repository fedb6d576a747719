// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Configuration
{
    public enum CompanyFileType
    {
        None,
        LocalFile,
        LocalFileServerFile,
        NetworkServerFile,
        OnlineFile,
        SyncFile,
    }
}
