// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    public interface IAccountService : IBusinessObjectService<IAccount>
    {
        IAccountBankDetail GetNewAccountBankDetail();
    }
}
