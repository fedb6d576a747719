// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    public interface IAccountBalanceService : IServiceBase
    {
        /// <summary>
        /// The balances of the account with this id, or null when there is no such account.
        /// </summary>
        IAccountBalance GetItemByAccountId(int accountId);
    }
}
