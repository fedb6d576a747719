/*
 * Lists 32 keys with no explicit values, so each takes its position counted from zero:
 * NoCodeInvoiceButton is 0, PayPurple 1 and UserNotDismissCloseYearProcess 31. Inserting, removing
 * or reordering a member renumbers every key after it.
 */
namespace VALNEVIK.Huxley.UI.Model
{
    /// <summary>
    /// Keys of the values kept in a company file's session store.
    /// </summary>
    public enum StoreKeys
    {
        NoCodeInvoiceButton,
        PayPurple,
        PayrollTerminatingEmployeeLSL,
        NewSkinManagerImport,
        SupperContributionsCap,
        MFAPhoneEnabled,
        MFAPhoneEnabledWarning,
        RBAWarning,
        CashCardPaymentList,
        TapToPayOnboardingNotification,
        FakeDoor,
        RBANewWarningBanner,
        FlareEmployeeOnboardingInvite,
        FlareEmployeeOnboardingInviteOptions,
        FlareEmployeeReviewInviteV2,
        FlarePartnerCheck,
        NewIpmUrl,
        UamFieldRole,
        EmailReceipts,
        OnlineFeatures,
        ElectronicServiceAddresses,
        SuperannuationProductList,
        LastUsedPaymentMethodType,
        PayrollSetupStatus,
        ReceiveMoneyContainerSelectedAccountId,
        /// <summary>
        /// AccountId is a separate key from ReceiveMoneyContainerSelectedAccountId above it,
        /// numbered 25 against 24.
        /// </summary>
        AccountId,
        BankDepositAdjustment_LastUsedExpenseAccountId,
        BankDepositAdjustment_LastUsedExpenseTaxCodeId,
        BankDepositAdjustment_LastUsedIncomeAccountId,
        BankDepositAdjustment_LastUsedIncomeTaxCodeId,
        PrintEmailCardSearchType,
        /// <summary>
        /// A key added after this last one leaves the number of every existing key unchanged.
        /// </summary>
        UserNotDismissCloseYearProcess
    }
}
