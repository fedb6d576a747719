// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IAccount : IAggregateRoot
    {
        string AccountantLinkCode { get; set; }
        string AccountDescription { get; set; }
        string AccountName { get; set; }
        AccountType AccountType { get; set; }
        IAccountBankDetail BankingDetails { get; set; }
        CashFlowClassification ClassificationForStatementOfCashFlow { get; set; }
        bool DisplayInLocalCurrency { get; set; }
        int? ForeignCurrencyId { get; set; }
        string Identifier { get; set; }
        bool IsBalanceSheetAccount { get; }
        bool IsCredit { get; set; }
        bool IsHeader { get; set; }
        bool IsNew { get; }
        bool IsPaymentAccount { get; set; }
        bool IsPostable { get; set; }
        bool IsProfitAndLossAccount { get; }
        bool IsVisible { get; set; }
        int Level { get; }
        IMutableAmount OpeningBalance { get; set; }
        decimal OpeningBalanceForeign { get; set; }
        int? ParentAccountId { get; set; }
        bool ReportSubtotal { get; set; }
        SubAccountType SubType { get; set; }
        int? TaxCodeId { get; set; }
    }
}
