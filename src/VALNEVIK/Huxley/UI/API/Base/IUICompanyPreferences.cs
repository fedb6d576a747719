/*
 * Declares read-only company-wide preferences, such as e-mail and pay-slip defaults, payee
 * display, multi-currency, period locking and category tracking.
 */
using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The company-wide preferences of an open company file.
    /// </summary>
    public interface IUICompanyPreferences
    {
        /// <summary>
        /// Nullable, unlike the other flags, so an unset value stays distinct from false.
        /// </summary>
        bool? TaxablePaymentsReporting { get; }

        bool UseInventoryPrice { get; }

        int? DefaultSendEmailProfileId { get; }

        bool IsOnlineEmail { get; }

        bool IsStpRegistered { get; }

        bool DisplayPayee { get; }

        bool UseMultiCurrency2 { get; }

        bool ChangeableTransactions { get; }

        bool LockPeriods { get; }

        /// <summary>
        /// Null when no lock date is set; it is declared apart from the LockPeriods flag.
        /// </summary>
        DateTime? LockDate { get; }

        string DefaultPaySlipEmailSubject { get; }

        string DefaultPaySlipEmailBody { get; }

        bool TrackCategories { get; }
    }
}
