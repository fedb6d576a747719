/*
 * Holds invoice control settings as plain settable properties (sharing, export, offline payment
 * and bank account flags, plus grace period and control flow values) with no logic of its own.
 */
using System;
using VALNEVIK.Huxley.API.Entities.MerchantConfig;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Facades.Base.Facades.SecureInvoice
{
    public class UIInvoiceControls : IInvoiceControls
    {
        public bool ShareLink { get; set; }
        public bool ShareEmail { get; set; }
        public bool ExportPdf { get; set; }
        public bool ExportDownload { get; set; }
        public bool OfflinePayments { get; set; }
        public bool AllowUnverifiedBankAccount { get; set; }
        /// <summary>
        /// Each grace period value is nullable and can be left unset on its own, while the boolean
        /// flags default to false.
        /// </summary>
        public DateTime? GracePeriodEndDate { get; set; }
        public int? GracePeriodInitialDuration { get; set; }
        public int? GracePeriodSubmissionDuration { get; set; }
        public GracePeriodStage? GracePeriodStage { get; set; }
        public ControlFlow? ControlFlow { get; set; }
    }
}
