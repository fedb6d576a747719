/*
 * Declares a financial line with account, job and tax code, settable local and foreign amounts,
 * read-only tax amounts in both currencies, the account name and a tax-exclusive switch.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIFinancialLine
    {
        bool IsTaxExclusive { get; set; }
        UIAccount Account { get; set; }
        string AccountName { get; }
        UIJobLookup Job { get; set; }
        decimal Amount { get; set; }
        decimal AmountForeign { get; set; }
        decimal TaxAmount { get; }
        decimal TaxAmountForeign { get; }
        UITaxCode TaxCode { get; set; }
    }
}
