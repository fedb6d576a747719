// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Receive money entries: new lines and payment details, the tax on a line, and the rules an
    /// entry must meet.
    /// </summary>
    public class CashReceiptService : StandInValidatingService, ICashReceiptServiceLocalTax, IIntCashReceiptEventService
    {
        public CashReceiptService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICashReceiptEventLine GetNewLine()
        {
            return BankingEvents.NewLine<ICashReceiptEventLine>();
        }

        public IPaymentDetails GetNewPaymentDetails()
        {
            return Record.Create<IPaymentDetails>();
        }

        public ICashReceiptEvent SetTaxLocally(ICashReceiptEvent cashReceipt, int lineIndex, ITaxCode taxCode, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(cashReceipt.Lines[lineIndex], taxCode, true, null, cashReceipt.DateOccurred);
            return cashReceipt;
        }

        public ICashReceiptEvent SetTaxLocally(ICashReceiptEvent cashReceipt, int lineIndex, ITaxCode taxCode, decimal amount, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(cashReceipt.Lines[lineIndex], taxCode, true, amount, cashReceipt.DateOccurred);
            return cashReceipt;
        }

        /// <summary>
        /// An entry is paid into an account, has at least one line, and every line names an
        /// account.
        /// </summary>
        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            if (entity is ICashReceiptEvent receipt)
            {
                return CashPaymentService.EntryRules(receipt, receipt.AccountId, receipt.Lines.Cast<object>());
            }
            return Enumerable.Empty<IValidationResult>();
        }
    }
}
