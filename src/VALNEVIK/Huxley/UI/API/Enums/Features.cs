/*
 * Declares the feature switches the program reads. No member sets a value, so each takes its
 * position in the list, starting at zero.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Feature switches the program reads.
    /// </summary>
    public enum Features
    {
        /// <summary>
        /// OnlineFeatures is 0 and EmailReceipts is 19, so adding or reordering members changes the
        /// values of the members after them.
        /// </summary>
        OnlineFeatures,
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
        EmailReceipts
    }
}
