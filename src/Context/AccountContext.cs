/*
 * Gives account screens a business-container context whose empty container is an AccountContainer,
 * plus a lookup of the default tax code from the company file's cached tax codes.
 */
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class AccountContext : UIContextBusinessContainer<IAccountContainer, IAccountContainerService>, IAccountContext
    {
        public AccountContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// Scans the cached tax-code map for the first entry flagged IsSystem; if several are
        /// flagged, the map's enumeration order decides which one is returned.
        /// </summary>
        public ITaxCode GetDefaultTaxCode()
        {
            return CompanyFile.GetCachedItemMap<ITaxCode>().FirstOrDefault(x => x.Value.IsSystem).Value;
        }

        /// <summary>
        /// Supplies the blank AccountContainer the base class uses when it needs a container with
        /// no loaded data.
        /// </summary>
        protected override IAccountContainer GetEmptyContainer()
        {
            return new AccountContainer();
        }
    }
}
