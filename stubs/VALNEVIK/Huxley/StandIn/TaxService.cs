// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// account. A consolidated code with children taxes at theirs: a component each, at the child's
    /// rate on the same basis, posted to the child's account.
    /// </summary>
    public class TaxService : StandInService, ITaxServiceLocal, ITaxCodeService
    {
        public TaxService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ITaxCode GetItemById(int id)
        {
            return Codes(Data).FirstOrDefault(t => t.Id == id);
        }

        /// <summary>
        /// The stored codes, each consolidated one holding its children's codes, as its tax is
        /// worked out on theirs.
        /// </summary>
        public static List<ITaxCode> Codes(CompanyFileData data)
        {
            var codes = data.List<ITaxCode>(SetType.TaxCodeSet).ToList();
            foreach (var code in codes.Where(c => c.CodeType == TaxCodeType.Consolidated))
            {
                Record.Set(code, nameof(ITaxCode.ChildrenCalculationCollection), code.Children.Select(id => codes.FirstOrDefault(c => c.Id == id)).Where(c => c != null).ToList());
            }
            return codes;
        }

        public ITaxTransaction CreateTaxTransaction(ITaxCode taxCode, DateTime date, decimal amount, bool isTaxExclusive, bool isInvoiceReportingBasis = true, ForeignCurrencyDetails foreignCurrencyDetails = null)
        {
            return Transaction(taxCode, date, amount, isTaxExclusive, isInvoiceReportingBasis);
        }

        /// <summary>
        /// The codes a code taxes at: a consolidated code's children, or the code itself.
        /// </summary>
        public static List<ITaxCode> Parts(ITaxCode taxCode)
        {
            return taxCode.CodeType == TaxCodeType.Consolidated && taxCode.ChildrenCalculationCollection.Any() ? taxCode.ChildrenCalculationCollection.ToList() : new List<ITaxCode> { taxCode };
        }

        public static ITaxTransaction Transaction(ITaxCode taxCode, DateTime date, decimal amount, bool isTaxExclusive, bool isInvoiceReportingBasis)
        {
            var codes = Parts(taxCode);
            var rate = codes.Sum(code => (decimal)code.Rate);
            var basis = isTaxExclusive ? amount : amount * 100m / (100m + rate);
            var components = codes.Select(code => Record.Create<ITaxTransactionComponent>(new Dictionary<string, object>
            {
                { nameof(ITaxTransactionComponent.TaxCodeId), code.Id },
                { nameof(ITaxTransactionComponent.Rate), code.Rate },
                { nameof(ITaxTransactionComponent.Amount), BankingEvents.Amount(basis * (decimal)code.Rate / 100m) },
                { nameof(ITaxTransactionComponent.TaxBasisAmount), BankingEvents.Amount(basis) },
                { nameof(ITaxTransactionComponent.AccountId), (isInvoiceReportingBasis ? code.CollectedAccountId : code.PaidAccountId) ?? 0 },
            })).ToList();
            return Record.Create<ITaxTransaction>(new Dictionary<string, object>
            {
                { nameof(ITaxTransaction.TaxCodeId), (int?)taxCode.Id },
                { nameof(ITaxTransaction.Date), date },
                { nameof(ITaxTransaction.IsCollected), isInvoiceReportingBasis },
                { nameof(ITaxTransaction.Component), components },
            });
        }
    }
}
