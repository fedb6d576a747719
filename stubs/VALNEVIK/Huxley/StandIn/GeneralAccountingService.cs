// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// General journal entries: new lines, the journal rules, tax worked out on a line and the
    /// spreading of foreign-currency rounding.
    /// </summary>
    public class GeneralAccountingService : StandInService, IGeneralAccountingService, IGeneralAccountingServiceLocalTax, IGeneralAccountingServiceDistributeRemainder, IValidator
    {
        public GeneralAccountingService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IGeneralAccountingEvent GetItemById(int id)
        {
            return Data.Get<IGeneralAccountingEvent>(SetType.GeneralAccountingEventSet, id);
        }

        public IGeneralAccountingEventLine GetLine()
        {
            return Record.Create<IGeneralAccountingEventLine>(new Dictionary<string, object>
            {
                { nameof(IGeneralAccountingEventLine.Amount), Record.Create<IMutableAmount>() },
            });
        }

        /// <summary>
        /// A new entry dated today, with the next journal number.
        /// </summary>
        public IGeneralAccountingEvent NewEvent()
        {
            return Record.Create<IGeneralAccountingEvent>(new Dictionary<string, object>
            {
                { nameof(IGeneralAccountingEvent.DateOccurred), DateTime.Today },
                { nameof(IGeneralAccountingEvent.EventId), NextNumber(Data) },
                { nameof(IGeneralAccountingEvent.UID), Guid.NewGuid() },
                { nameof(IGeneralAccountingEvent.LifecycleUID), Guid.NewGuid() },
                { nameof(IGeneralAccountingEvent.Properties), new Dictionary<string, PropertyObject>() },
            });
        }

        /// <summary>
        /// The company's journal prefix and one after the highest number stored with it on a
        /// journal or a transfer, which is listed as a general journal entry too.
        /// </summary>
        public static string NextNumber(CompanyFileData data)
        {
            var prefix = data.Single<IIntCompanySettings>(SetType.CompanySettings)?.GeneralAccountingPrefix ?? string.Empty;
            var last = data.List<object>(SetType.GeneralAccountingEventSet).Concat(data.List<object>(SetType.TransferMoneyEvent))
                .Select(e => Number(Record.Get<string>(e, "EventId"), prefix)).DefaultIfEmpty(0).Max();
            return prefix + (last + 1).ToString("000000");
        }

        private static int Number(string eventId, string prefix)
        {
            var digits = (eventId ?? string.Empty).StartsWith(prefix) ? eventId.Substring(prefix.Length) : eventId;
            return int.TryParse(digits, out var number) ? number : 0;
        }

        /// <summary>
        /// Sets the line's tax transaction: tax at the code's rate on the stored net amount.
        /// </summary>
        public IGeneralAccountingEvent SetTaxLocally(IGeneralAccountingEvent generalAccountingEvent, int lineIndex, ITaxCode taxCode, bool isCollected, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(generalAccountingEvent.Lines[lineIndex], taxCode, isCollected, null, generalAccountingEvent.DateOccurred);
            return generalAccountingEvent;
        }

        /// <summary>
        /// As above, splitting the gross amount into the line's net amount and its tax.
        /// </summary>
        public IGeneralAccountingEvent SetTaxLocally(IGeneralAccountingEvent generalAccountingEvent, int lineIndex, ITaxCode taxCode, bool isCollected, decimal amount, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(generalAccountingEvent.Lines[lineIndex], taxCode, isCollected, amount, generalAccountingEvent.DateOccurred);
            return generalAccountingEvent;
        }

        /// <summary>
        /// Each line's local amount is its foreign amount at the entry's rate; the rounding left
        /// makes the debits and credits differ goes onto the largest line of the lighter side.
        /// </summary>
        public void DistributeRemainders(IGeneralAccountingEvent generalAccountingEvent)
        {
            var rate = generalAccountingEvent.CurrencyExchangeRate;
            if (!rate.HasValue || rate.Value == 0)
            {
                return;
            }
            foreach (var line in generalAccountingEvent.Lines.Where(l => l.AmountForeign.HasValue))
            {
                line.Amount.Value = Math.Round(line.AmountForeign.Value / rate.Value, 2, MidpointRounding.AwayFromZero);
            }
            var foreignDebits = generalAccountingEvent.Lines.Where(l => !l.IsCredit).Sum(l => l.AmountForeign ?? 0);
            var foreignCredits = generalAccountingEvent.Lines.Where(l => l.IsCredit).Sum(l => l.AmountForeign ?? 0);
            var difference = Ledger.Debits(generalAccountingEvent.Lines) - Ledger.Credits(generalAccountingEvent.Lines);
            if (foreignDebits == foreignCredits && difference != 0)
            {
                var lighter = generalAccountingEvent.Lines.Where(l => l.IsCredit == difference > 0).OrderByDescending(l => l.Amount.Value).FirstOrDefault();
                if (lighter != null)
                {
                    lighter.Amount.Value += Math.Abs(difference);
                }
            }
        }

        public IEnumerable<IValidationResult> Validate(object entity)
        {
            return AccountsRules.Validate(Data, entity);
        }

        public IEnumerable<IValidationResult> Validate(object entity, IEnumerable<string> propertyNames)
        {
            return AccountsRules.Validate(Data, entity, propertyNames);
        }

        public IEnumerable<IBusinessRuleDescriptor> GetValidationRules(Type entityType)
        {
            return Enumerable.Empty<IBusinessRuleDescriptor>();
        }
    }
}
