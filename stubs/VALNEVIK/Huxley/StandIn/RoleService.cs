// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The company file's roles: the system roles it is made with and the ones the company adds.
    /// </summary>
    public class RoleService : StandInService, IRoleService
    {
        public RoleService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IEnumerable<IRole> GetAllItems()
        {
            return Data.List<IRole>(SetType.Role);
        }
    }
}
