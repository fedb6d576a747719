// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService
{
    public interface INewCompanyFileServiceHelper : IServiceBase
    {
        /// <summary>
        /// True when the database server reserves the name.
        /// </summary>
        bool IsDatabaseNameReservedWord(string fileName);
    }
}
