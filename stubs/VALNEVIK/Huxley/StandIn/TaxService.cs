// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The tax of a code on an amount: on a tax-exclusive amount at the code's rate, or the part of
    /// a tax-inclusive amount that is tax; one component, posted to the code's collected or paid
    /// account.
    /// </summary>
    public class TaxService : StandInService, ITaxServiceLocal, ITaxCodeService
    {
        public TaxService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ITaxCode GetItemById(int id)
        {
            return Data.Get<ITaxCode>(SetType.TaxCodeSet, id);
        }

        public ITaxTransaction CreateTaxTransaction(ITaxCode taxCode, DateTime date, decimal amount, bool isTaxExclusive, bool isInvoiceReportingBasis = true, ForeignCurrencyDetails foreignCurrencyDetails = null)
        {
            return Transaction(taxCode, date, amount, isTaxExclusive, isInvoiceReportingBasis);
        }

        public static ITaxTransaction Transaction(ITaxCode taxCode, DateTime date, decimal amount, bool isTaxExclusive, bool isInvoiceReportingBasis)
        {
            var rate = (decimal)taxCode.Rate;
            var basis = isTaxExclusive ? amount : amount * 100m / (100m + rate);
            var tax = isTaxExclusive ? amount * rate / 100m : amount - basis;
            var component = Record.Create<ITaxTransactionComponent>(new Dictionary<string, object>
            {
                { nameof(ITaxTransactionComponent.TaxCodeId), taxCode.Id },
                { nameof(ITaxTransactionComponent.Rate), taxCode.Rate },
                { nameof(ITaxTransactionComponent.Amount), BankingEvents.Amount(tax) },
                { nameof(ITaxTransactionComponent.TaxBasisAmount), BankingEvents.Amount(basis) },
                { nameof(ITaxTransactionComponent.AccountId), (isInvoiceReportingBasis ? taxCode.CollectedAccountId : taxCode.PaidAccountId) ?? 0 },
            });
            return Record.Create<ITaxTransaction>(new Dictionary<string, object>
            {
                { nameof(ITaxTransaction.TaxCodeId), (int?)taxCode.Id },
                { nameof(ITaxTransaction.Date), date },
                { nameof(ITaxTransaction.IsCollected), isInvoiceReportingBasis },
                { nameof(ITaxTransaction.Component), new List<ITaxTransactionComponent> { component } },
            });
        }
    }
}
