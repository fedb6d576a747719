// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core
{
    public enum DefaultAccountSettingType
    {
        None,
        PurchaseFreight,
        PurchaseFreightDefaultAccount,
        D_THD_CUSTOMER_FREIGHT,
        AssetAccountSupplierDeposits,
        AssetAccountTrackingReceivables,
        BankAccountCashPayments,
        BankAccountChequePayments,
        BankAccountCustomerReceipts,
        BankAccountElectronicPayments,
        BankAccountPayingBills,
        BankAccountUndepositedFunds,
        CurrencyGainsLosses,
        EmploymentExpenseAccount,
        EquityAccountCurrentEarnings,
        EquityAccountRetainedEarnings,
        EquityHistoricalBalancing,
        ExpenseAccountDiscounts,
        ExpenseAccountLaterCharges,
        ExpenseSalesAccountDiscounts,
        ExpenseSalesAccountFreight,
        IncomeAccountFreight,
        IncomeAccountLateCharges,
        LiabilityAccountCustomerDeposits,
        LiabilityAccountItemReceipts,
        LiabilityAccountTrackingPayables,
        TaxDeducationsPayableAccount,
        WagesExpenseAccount,
        Electronic,
    }
}
