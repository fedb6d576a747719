// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The accounts of the chart of accounts.
    /// </summary>
    public class AccountService : StandInService, IAccountService
    {
        public AccountService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IAccount GetItemById(int id)
        {
            return Data.Get<IAccount>(SetType.AccountSet, id);
        }

        public IAccountBankDetail GetNewAccountBankDetail()
        {
            return Record.Create<IAccountBankDetail>();
        }
    }
}
