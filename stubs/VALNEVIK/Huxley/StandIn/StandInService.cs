// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Base;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Base of the stand-in services: the company file they answer for and its records. The UI
    /// model takes every service made for a company file as an IService.
    /// </summary>
    public abstract class StandInService : IService
    {
        protected StandInService(StandInCompanyFile companyFile)
        {
            CompanyFile = companyFile;
        }

        protected StandInCompanyFile CompanyFile { get; }

        protected CompanyFileData Data => CompanyFile.Data;
    }
}
