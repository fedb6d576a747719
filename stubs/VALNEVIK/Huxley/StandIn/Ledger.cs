// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// What the recorded journal entries post to the accounts: each line debits or credits its
    /// account with its amount plus its tax.
    /// </summary>
    public static class Ledger
    {
        public static decimal LineTotal(IGeneralAccountingEventLine line)
        {
            var tax = line.TaxTransaction?.EffectiveTaxAmount?.Value ?? 0m;
            return (line.Amount?.Value ?? 0m) + tax;
        }

        public static decimal Debits(IEnumerable<IGeneralAccountingEventLine> lines)
        {
            return lines.Where(l => !l.IsCredit).Sum(LineTotal);
        }

        public static decimal Credits(IEnumerable<IGeneralAccountingEventLine> lines)
        {
            return lines.Where(l => l.IsCredit).Sum(LineTotal);
        }

        /// <summary>
        /// The movement of an account from the recorded journal entries up to a date: debits less
        /// credits for a debit account, credits less debits for a credit account.
        /// </summary>
        public static decimal Movement(CompanyFileData data, IAccount account, DateTime? upTo = null)
        {
            var movement = 0m;
            var taxCodes = data.List<ITaxCode>(SetType.TaxCodeSet).ToDictionary(t => t.Id);
            foreach (var journal in data.List<IGeneralAccountingEvent>(SetType.GeneralAccountingEventSet).Where(j => !upTo.HasValue || j.DateOccurred <= upTo.Value))
            {
                foreach (var line in journal.Lines)
                {
                    // The net amount goes to the line's account, the tax to the tax code's
                    // collected or paid account, both on the line's side.
                    var posted = line.AccountId == account.Id ? line.Amount?.Value ?? 0m : 0m;
                    var tax = line.TaxTransaction;
                    if (tax?.TaxCodeId != null && taxCodes.TryGetValue(tax.TaxCodeId.Value, out var taxCode)
                        && (tax.IsCollected ? taxCode.CollectedAccountId : taxCode.PaidAccountId) == account.Id)
                    {
                        posted += tax.EffectiveTaxAmount?.Value ?? 0m;
                    }
                    movement += line.IsCredit == account.IsCredit ? posted : -posted;
                }
            }
            return movement + BankingJournal.Movement(data, account, upTo);
        }

        /// <summary>
        /// The opening balance of an account plus its movement.
        /// </summary>
        public static decimal Balance(CompanyFileData data, IAccount account, DateTime? upTo = null)
        {
            return (account.OpeningBalance?.Value ?? 0m) + Movement(data, account, upTo);
        }
    }
}
