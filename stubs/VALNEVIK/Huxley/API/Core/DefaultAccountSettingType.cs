// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    public enum DefaultAccountSettingType
    {
        None,
        PurchaseFreight,
        PurchaseFreightDefaultAccount,
        D_THD_CUSTOMER_FREIGHT,
        EquityAccountCurrentEarnings,
        EquityAccountRetainedEarnings,
        EquityHistoricalBalancing,
        BankAccountElectronicPayments,
        BankAccountUndepositedFunds,
        CurrencyGainsLosses,
        AssetAccountTrackingReceivables,
        BankAccountCustomerReceipts,
        IncomeAccountFreight,
        LiabilityAccountCustomerDeposits,
        ExpenseSalesAccountDiscounts,
        IncomeAccountLateCharges,
        LiabilityAccountTrackingPayables,
        BankAccountPayingBills,
        LiabilityAccountItemReceipts,
        ExpenseSalesAccountFreight,
        AssetAccountSupplierDeposits,
        ExpenseAccountDiscounts,
        ExpenseAccountLaterCharges,
        BankAccountCashPayments,
        BankAccountChequePayments,
        EmploymentExpenseAccount,
        WagesExpenseAccount,
        TaxDeducationsPayableAccount,
    }
}
