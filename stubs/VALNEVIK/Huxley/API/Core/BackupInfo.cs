// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// What a backup file holds: the company file's name inside the archive.
    /// </summary>
    public class BackupInfo
    {
        public string FileName { get; set; }
    }
}
