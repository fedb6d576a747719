// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.ValueObjects
{
    public interface IAccountBankDetail
    {
        string BankCode { get; set; }
        IBankingDetails BankDetails { get; }
        string CompanyTradingName { get; set; }
        bool CreateBankFile { get; set; }
        string DirectEntryUserId { get; set; }
        bool IncludeSelfBalancingTransaction { get; set; }
    }
}
