// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Spend money entries: new lines, the tax on a line, reading a stored entry, and the rules
    /// an entry must meet.
    /// </summary>
    public class CashPaymentService : StandInValidatingService, ICashPaymentServiceLocalTax, IIntCashPaymentEventService
    {
        public CashPaymentService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICashPaymentEventLineBase GetNewLine()
        {
            return BankingEvents.NewLine<ICashPaymentEventLineBase>();
        }

        public ICashPaymentEvent SetTaxLocally(ICashPaymentEvent cashPayment, int lineIndex, ITaxCode taxCode, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(cashPayment.Lines[lineIndex], taxCode, false, null, cashPayment.DateOccurred);
            return cashPayment;
        }

        public ICashPaymentEvent SetTaxLocally(ICashPaymentEvent cashPayment, int lineIndex, ITaxCode taxCode, decimal amount, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(cashPayment.Lines[lineIndex], taxCode, false, amount, cashPayment.DateOccurred);
            return cashPayment;
        }

        public ICashPaymentEvent GetItemById(int id)
        {
            return Data.Get<ICashPaymentEvent>(SetType.CashPaymentEvent, id);
        }

        /// <summary>
        /// An entry is paid out of an account, has at least one line, and every line names an
        /// account.
        /// </summary>
        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            if (entity is ICashPaymentEvent payment)
            {
                return EntryRules(payment, payment.AccountId, payment.Lines.Cast<object>());
            }
            return Enumerable.Empty<IValidationResult>();
        }

        public static IEnumerable<IValidationResult> EntryRules(object entry, int? accountId, IEnumerable<object> lines)
        {
            if (!accountId.HasValue || accountId == 0)
            {
                yield return ValidationFinding.Error(entry, "AccountId", RuleCode.Required);
            }
            var list = lines.ToList();
            if (list.Count == 0)
            {
                yield return ValidationFinding.Error(entry, "Lines", RuleCode.Required);
            }
            foreach (var line in list.Where(l => Record.Get<int>(l, "AccountId") == 0))
            {
                yield return ValidationFinding.Error(line, "AccountId", RuleCode.Required);
            }
        }
    }
}
