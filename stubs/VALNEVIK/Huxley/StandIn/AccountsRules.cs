// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The business rules of the accounts, tax, category, currency, journal and BAS records:
    /// required fields, unique codes, rates in range, a consolidated tax code with codes in it and a
    /// journal whose debits equal its credits.
    /// </summary>
    public static class AccountsRules
    {
        /// <summary>
        /// The findings for the record; only those of the named properties when names are given.
        /// </summary>
        public static IList<IValidationResult> Validate(CompanyFileData data, object record, IEnumerable<string> propertyNames = null)
        {
            var results = new List<IValidationResult>();
            if (record is IAccount account)
            {
                ValidationFinding.RequireText(results, account, nameof(IAccount.AccountName), account.AccountName);
                ValidationFinding.RequireText(results, account, nameof(IAccount.Identifier), account.Identifier);
                Unique(results, data.List<IAccount>(SetType.AccountSet), account, nameof(IAccount.Identifier), a => a.Identifier);
            }
            else if (record is ITaxCode taxCode)
            {
                ValidationFinding.RequireText(results, taxCode, nameof(ITaxCode.Code), taxCode.Code);
                Unique(results, data.List<ITaxCode>(SetType.TaxCodeSet), taxCode, nameof(ITaxCode.Code), t => t.Code);
                if (taxCode.Rate < 0 || taxCode.Rate > 100)
                {
                    results.Add(ValidationFinding.Error(taxCode, nameof(ITaxCode.Rate), RuleCode.OutOfRange));
                }
                if (taxCode.CodeType == TaxCodeType.Consolidated && !(taxCode.Children?.Any() ?? false))
                {
                    results.Add(ValidationFinding.Error(taxCode, nameof(ITaxCode.Children), RuleCode.Required));
                }
            }
            else if (record is ICategory category)
            {
                ValidationFinding.RequireText(results, category, nameof(ICategory.Identifier), category.Identifier);
                ValidationFinding.RequireText(results, category, nameof(ICategory.Name), category.Name);
                Unique(results, data.List<ICategory>(SetType.CategorySet), category, nameof(ICategory.Identifier), c => c.Identifier);
            }
            else if (record is ICurrency currency)
            {
                ValidationFinding.RequireText(results, currency, nameof(ICurrency.Code), currency.Code);
                if (currency.ManualExchangeRate <= 0)
                {
                    results.Add(ValidationFinding.Error(currency, nameof(ICurrency.ManualExchangeRate), RuleCode.OutOfRange));
                }
            }
            else if (record is IGeneralAccountingEvent journal)
            {
                var lines = journal.Lines.Where(l => l.AccountId.HasValue || (l.Amount?.Value ?? 0) != 0).ToList();
                foreach (var line in lines.Where(l => !l.AccountId.HasValue))
                {
                    results.Add(ValidationFinding.Error(line, nameof(IGeneralAccountingEventLine.AccountId), RuleCode.Required));
                }
                if (lines.Count < 2)
                {
                    results.Add(ValidationFinding.Error(journal, nameof(IGeneralAccountingEvent.Lines), RuleCode.TooFewLines));
                }
                else if (Ledger.Debits(lines) != Ledger.Credits(lines))
                {
                    results.Add(ValidationFinding.Error(journal, nameof(IGeneralAccountingEvent.Lines), RuleCode.OutOfBalance));
                }
            }
            else if (record is IBASLinkOptions options)
            {
                Rate(results, options, nameof(IBASLinkOptions.GSTFreeSalesRate), options.GSTFreeSalesRate);
                Rate(results, options, nameof(IBASLinkOptions.GSTFreePurchasesRate), options.GSTFreePurchasesRate);
                Rate(results, options, nameof(IBASLinkOptions.PAYGInstalmentRate), options.PAYGInstalmentRate);
            }

            if (propertyNames != null && propertyNames.Any())
            {
                var names = new HashSet<string>(propertyNames);
                return results.Where(r => names.Contains(r.PropertyName)).ToList();
            }
            return results;
        }

        private static void Unique<T>(List<IValidationResult> results, IEnumerable<T> stored, T record, string property, Func<T, string> key) where T : class, IBusinessObject
        {
            var value = key(record);
            if (!string.IsNullOrWhiteSpace(value) && stored.Any(s => s.Id != record.Id && string.Equals(key(s), value, StringComparison.OrdinalIgnoreCase)))
            {
                results.Add(ValidationFinding.Error(record, property, RuleCode.NotUnique));
            }
        }

        private static void Rate(List<IValidationResult> results, object record, string property, double value)
        {
            if (value < 0 || value > 100)
            {
                results.Add(ValidationFinding.Error(record, property, RuleCode.OutOfRange));
            }
        }
    }
}
