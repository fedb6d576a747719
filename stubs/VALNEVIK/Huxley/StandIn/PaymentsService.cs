// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Banking;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The bank file formats a payment can be saved in: a payment from a bank account whose
    /// banking details are set to create a bank file can be saved as a direct credit (ABA) file;
    /// one from any other account in none.
    /// </summary>
    public class PaymentsService : StandInService, IPaymentsService
    {
        public PaymentsService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IEnumerable<IBankFormatOption> GetBankFormatOptions(ICashPaymentEvent cashPayment)
        {
            var account = cashPayment?.AccountId == null ? null : Data.Get<IAccount>(SetType.AccountSet, cashPayment.AccountId.Value);
            if (account?.BankingDetails == null || !account.BankingDetails.CreateBankFile)
            {
                return new List<IBankFormatOption>();
            }
            return new List<IBankFormatOption>
            {
                Record.Create<IBankFormatOption>(new Dictionary<string, object>
                {
                    { nameof(IBankFormatOption.Type), BankFileFormats.CEMTEXDirectCreditPayment },
                    { nameof(IBankFormatOption.FileExtension), "aba" },
                }),
            };
        }
    }
}
