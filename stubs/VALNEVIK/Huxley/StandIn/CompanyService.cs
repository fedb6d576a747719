// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The company record.
    /// </summary>
    public class CompanyService : StandInService, ICompanyService
    {
        public CompanyService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompany GetCompanyById(int id)
        {
            return Data.Get<ICompany>(SetType.Company, id);
        }
    }
}
