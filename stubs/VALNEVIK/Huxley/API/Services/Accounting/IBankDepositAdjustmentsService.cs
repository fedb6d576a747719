// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Base;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface IBankDepositAdjustmentsService : IService
    {
        /// <summary>
        /// Works out the tax on the bank fee from its tax-inclusive amount.
        /// </summary>
        IBankDepositAdjustments SetFeeTax(IBankDepositAdjustments bankDepositAdjustments, ITaxCode taxCode, decimal amount);
        IBankDepositAdjustments SetAdjustmentTax(IBankDepositAdjustments bankDepositAdjustments, ITaxCode taxCode, decimal amount);
    }
}
