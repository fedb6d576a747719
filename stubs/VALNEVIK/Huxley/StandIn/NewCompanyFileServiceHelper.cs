// Business-layer stand-in.
using System;
using System.Linq;
using VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Checks new company file names against the names the database server keeps for itself.
    /// </summary>
    public class NewCompanyFileServiceHelper : INewCompanyFileServiceHelper
    {
        private static readonly string[] ReservedWords =
        {
            "master", "model", "msdb", "tempdb", "resource", "distribution", "select", "table", "database", "user",
        };

        public bool IsDatabaseNameReservedWord(string fileName)
        {
            var name = System.IO.Path.GetFileNameWithoutExtension(fileName ?? string.Empty).Trim();
            return ReservedWords.Contains(name, StringComparer.OrdinalIgnoreCase);
        }
    }
}
