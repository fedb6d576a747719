/*
 * Binds the account list container and its service to the company file, with every operation
 * inherited from UIContextContainer and no members of its own.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class AccountListContext : UIContextContainer<IAccountListContainer, IAccountListContainerService>, IAccountListContext
    {
        public AccountListContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
