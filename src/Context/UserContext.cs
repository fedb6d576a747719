/*
 * Gives user screens the company file's BRV policy as a plain pass-through.
 */
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class UserContext : UIContext
    {
        public UserContext(IUICompanyFile companyFile)
            : base(companyFile)
        { }

        /// <summary>
        /// Reads the policy from the company file on every access. Nothing is cached here.
        /// </summary>
        public IBRVPolicy BRVPolicy
        {
            get { return CompanyFile.BRVPolicy; }
        }
    }
}
