// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// A deposit's bank fee and adjustment: saving records the fee as money spent from the
    /// account to the expense account, and the adjustment as money received into it from the
    /// income account. The tax on each is worked out from its tax-inclusive amount.
    /// </summary>
    public class BankDepositAdjustmentsContainerService : StandInService, IBankDepositAdjustmentsContainerService, IBankDepositAdjustmentsService
    {
        public BankDepositAdjustmentsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IBankDepositAdjustmentsContainer> GetCompositeObjectNewContainerByAccountId(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var adjustments = Record.Create<IBankDepositAdjustments>(new Dictionary<string, object>
            {
                { nameof(IBankDepositAdjustments.AdjustmentsAccountId), (int?)id },
                { nameof(IBankDepositAdjustments.FeeAmount), BankingEvents.Amount(0m) },
                { nameof(IBankDepositAdjustments.AdjustmentAmount), BankingEvents.Amount(0m) },
                { nameof(IBankDepositAdjustments.FeeDateOccurred), DateTime.Today },
                { nameof(IBankDepositAdjustments.AdjustmentDateOccurred), DateTime.Today },
            });
            return CompositeBuilder.Build<IBankDepositAdjustmentsContainer>(CompanyFile, objectSetVersions, new BankDepositAdjustmentsContainer { BankDepositAdjustments = adjustments }, false, out _);
        }

        public ICompositeObject<IBankDepositAdjustmentsContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IBankDepositAdjustmentsContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return CompositeBuilder.Build<IBankDepositAdjustmentsContainer>(CompanyFile, objectSetVersions, new BankDepositAdjustmentsContainer(), false, out _);
        }

        public ICompositeObject<IBankDepositAdjustmentsContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetCompositeObjectNewContainerByAccountId(objectSetVersions, id);
        }

        public IBankDepositAdjustments SetFeeTax(IBankDepositAdjustments bankDepositAdjustments, ITaxCode taxCode, decimal amount)
        {
            bankDepositAdjustments.FeeTaxTransaction = Tax(bankDepositAdjustments.FeeAmount, taxCode, false, amount, bankDepositAdjustments.FeeDateOccurred);
            return bankDepositAdjustments;
        }

        public IBankDepositAdjustments SetAdjustmentTax(IBankDepositAdjustments bankDepositAdjustments, ITaxCode taxCode, decimal amount)
        {
            bankDepositAdjustments.AdjustmentTaxTransaction = Tax(bankDepositAdjustments.AdjustmentAmount, taxCode, true, amount, bankDepositAdjustments.AdjustmentDateOccurred);
            return bankDepositAdjustments;
        }

        /// <summary>
        /// A fee needs an expense account and an adjustment an income account.
        /// </summary>
        public bool ProcessContainer(IBankDepositAdjustmentsContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var adjustments = container.BankDepositAdjustments;
            var fee = Gross(adjustments.FeeAmount, adjustments.FeeTaxTransaction);
            var adjustment = Gross(adjustments.AdjustmentAmount, adjustments.AdjustmentTaxTransaction);
            var results = new List<IValidationResult>();
            if (fee != 0 && !adjustments.ExpenseAccountId.HasValue)
            {
                results.Add(ValidationFinding.Error(adjustments, nameof(IBankDepositAdjustments.ExpenseAccountId), RuleCode.Required));
            }
            if (adjustment != 0 && !adjustments.IncomeAccountId.HasValue)
            {
                results.Add(ValidationFinding.Error(adjustments, nameof(IBankDepositAdjustments.IncomeAccountId), RuleCode.Required));
            }
            warnings = results;
            if (results.Any())
            {
                return false;
            }
            if (fee != 0)
            {
                Save<ICashPaymentEvent, ICashPaymentEventLineBase>(SetType.CashPaymentEvent, adjustments.AdjustmentsAccountId, adjustments.ExpenseAccountId.Value, adjustments.FeeAmount.Value, adjustments.FeeTaxTransaction,
                    adjustments.FeeEventId, adjustments.FeeDateOccurred, adjustments.FeeMemo, adjustments.FeeJobId, adjustments.FeeCategoryId);
            }
            if (adjustment != 0)
            {
                Save<ICashReceiptEvent, ICashReceiptEventLineBase>(SetType.CashReceiptEvent, adjustments.AdjustmentsAccountId, adjustments.IncomeAccountId.Value, adjustments.AdjustmentAmount.Value, adjustments.AdjustmentTaxTransaction,
                    adjustments.AdjustmentEventId, adjustments.AdjustmentDateOccurred, adjustments.AdjustmentMemo, adjustments.AdjustmentJobId, adjustments.AdjustmentCategoryId);
            }
            return true;
        }

        public void ProcessContainer(IBankDepositAdjustmentsContainer container)
        {
            ProcessContainer(container, out _);
        }

        private static decimal Gross(IMutableAmount amount, ITaxTransaction tax)
        {
            return (amount?.Value ?? 0m) + (tax?.EffectiveTaxAmount?.Value ?? 0m);
        }

        private static ITaxTransaction Tax(IMutableAmount amount, ITaxCode taxCode, bool isCollected, decimal gross, DateTime date)
        {
            var holder = Record.Create<ICashPaymentEventLineBase>(new Dictionary<string, object> { { "Amount", amount } });
            BankingTax.SetTax(holder, taxCode, isCollected, gross, date);
            return holder.TaxTransaction;
        }

        private void Save<TEvent, TLine>(SetType setType, int? bankAccountId, int accountId, decimal net, ITaxTransaction tax, string eventId, DateTime date, string memo, int? jobId, int? categoryId) where TEvent : class where TLine : class
        {
            var entry = BankingEvents.NewEvent<TEvent, TLine>(Data, setType, bankAccountId);
            Record.Set(entry, "DateOccurred", date);
            Record.Set(entry, "Memo", memo);
            Record.Set(entry, "CategoryId", categoryId);
            if (!string.IsNullOrWhiteSpace(eventId))
            {
                Record.Set(entry, "EventId", eventId);
            }
            var line = BankingEvents.NewLine<TLine>();
            Record.Set(line, "AccountId", accountId);
            Record.Set(line, "JobId", jobId);
            Record.Set(line, "Amount", BankingEvents.Amount(net));
            Record.Set(line, "TaxTransaction", tax);
            ((System.Collections.IList)Record.Get<object>(entry, "Lines")).Add(line);
            BankingEvents.Save(Data, setType, entry);
        }
    }
}
