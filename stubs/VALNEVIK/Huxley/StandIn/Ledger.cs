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
            foreach (var journal in data.List<IGeneralAccountingEvent>(SetType.GeneralAccountingEventSet).Where(j => !upTo.HasValue || j.DateOccurred <= upTo.Value))
            {
                foreach (var line in journal.Lines.Where(l => l.AccountId == account.Id))
                {
                    movement += line.IsCredit == account.IsCredit ? LineTotal(line) : -LineTotal(line);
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
