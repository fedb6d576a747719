using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Feature
{
    using System.Collections.Generic;
    using System.Linq;
    
    /// <summary>
    /// Static lookup tables that tie each feature to its remote page name, to its extra setting
    /// names and to its cache key.
    /// </summary>
    public static class FeatureMaps
    {
        /// <summary>
        ///  Mapping Features with PageId. PageId is available in FT server.
        ///  Since only configured features only are saved(meta data), it should match with FT service
        /// </summary>
        public static readonly IDictionary<Features, string> FeatureToPageMap = new Dictionary<Features, string>()
        {
            // These labels are from existing data, do not change, only for new features.
            { Features.NoCodeInvoiceButton, "arl-invoice-reminders-invoice-button" }, 
            { Features.PayPurple, "arl-purple-pay" }, 
            { Features.PayrollTerminatingEmployeeLSL, "arl-payroll-final-pay-lsl-enabled" }, 
            { Features.NewSkinManagerImport, "arl-new-skin-manager" }, 
            { Features.SupperContributionsCap, "arl-payroll-super-contributions-cap" }, 
            { Features.MFAPhoneEnabled, "arl-mfa-phone-enabled-readonly" }, 
            { Features.MFAPhoneEnabledWarning, "arl-mfa-phone-enabled-readonly-warning" }, 
            { Features.RBAWarning, "arl-rba-awareness-message-enabled" }, 
            { Features.CashCardPaymentList, "arl-oip-entry-on-outlook-email-enabled" }, 
            { Features.TapToPayOnboardingNotification, "arl-tap-to-pay-onboarding-notification-enabled" }, 
            { Features.FakeDoor, "arl-partial-online-payemnt-fake-door-test-enabled" },
            { Features.RBANewWarningBanner, "arl-rba-new-banner-copy-oct-1" },
            { Features.FlareEmployeeOnboardingInvite, "arl-flare-employee-onboarding-invite-default" },
            { Features.FlareEmployeeOnboardingInviteOptions, "arl-flare-employee-onboarding-invite-options" },
            { Features.FlareEmployeeReviewInviteV2, "arl-flare-employee-review-invite-v2" },
            { Features.FlarePartnerCheck, "arl-flare-partner-check" },
            { Features.NewIpmUrl, "arl-new-ipm-url" },
            { Features.UamFieldRole, "arl-uam-field-role" },
            { Features.EmailReceipts, "arl-email-receipts" },
            { Features.OnlineFeatures, "arl-online-features" }

        };

        /// <summary>
        /// Mapping te FeatureToPageMap with FeatureSettings. FeatureSettings are the settings of requested features from FT service. Features are saved(metadata) only if it is configured in FT service. 
        /// </summary>
        public static readonly IDictionary<Features, List<string>>
            FeatureToFeatureSettingsMap = new Dictionary<Features, List<string>>()
        {
           // add only features that have additional Feature settings from FT service along withe IsEnabled setting.
               {
                    Features.NoCodeInvoiceButton, new List<string>{ "width", "height" }
               }
        };

        /// <summary>
        /// Mapping between the frontend Features and it's respective cache storekeys.
        /// If FeatureStoreKeys changes, then existing FeatureToStoreKey map should also be updated 
        /// </summary>
        public static readonly Dictionary<Features, StoreKeys> FeatureToStoreKeysMap = new System.Collections.Generic.Dictionary<Features, StoreKeys>
        {
            {Features.NoCodeInvoiceButton, StoreKeys.NoCodeInvoiceButton},
            {Features.PayPurple,StoreKeys.PayPurple},
            {Features.PayrollTerminatingEmployeeLSL,StoreKeys.PayrollTerminatingEmployeeLSL},
            {Features.NewSkinManagerImport, StoreKeys.NewSkinManagerImport},
            {Features.SupperContributionsCap, StoreKeys.SupperContributionsCap},
            {Features.MFAPhoneEnabled, StoreKeys.MFAPhoneEnabled},
            {Features.MFAPhoneEnabledWarning, StoreKeys.MFAPhoneEnabledWarning},
            {Features.RBAWarning, StoreKeys.RBAWarning},
            {Features.CashCardPaymentList, StoreKeys.CashCardPaymentList},
            {Features.TapToPayOnboardingNotification, StoreKeys.TapToPayOnboardingNotification},
            {Features.FakeDoor, StoreKeys.FakeDoor},
            {Features.RBANewWarningBanner, StoreKeys.RBANewWarningBanner },
            {Features.FlareEmployeeOnboardingInvite, StoreKeys.FlareEmployeeOnboardingInvite },
            {Features.FlareEmployeeOnboardingInviteOptions, StoreKeys.FlareEmployeeOnboardingInviteOptions },
            {Features.FlareEmployeeReviewInviteV2, StoreKeys.FlareEmployeeReviewInviteV2 },
            {Features.FlarePartnerCheck, StoreKeys.FlarePartnerCheck },
            {Features.NewIpmUrl, StoreKeys.NewIpmUrl },
            {Features.UamFieldRole, StoreKeys.UamFieldRole },
            {Features.EmailReceipts, StoreKeys.EmailReceipts },
            {Features.OnlineFeatures, StoreKeys.OnlineFeatures }
        };

    }
}
