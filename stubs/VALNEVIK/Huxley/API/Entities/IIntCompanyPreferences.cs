// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IIntCompanyPreferences : ICompanyPreferences
    {
        bool AllowNegativeInventory { get; set; }
        bool AutoAllocateBankFeedInvoiceBill { get; set; }
        bool AutoApproveBankFeedMatches { get; set; }
        bool AutoCheckSpelling { get; set; }
        bool AutoLogForCheques { get; set; }
        bool AutoLogForDeposits { get; set; }
        bool AutoLogForPurchases { get; set; }
        bool AutoLogForSales { get; set; }
        bool ChangeableTransactions { get; set; }
        byte[] ChangeCtr { get; }
        bool ConfirmOnline { get; set; }
        ITerm CustomerCreditTerms { get; set; }
        bool CustomerUseCardTaxCode { get; set; }
        int DaysInFirstAgePeriod { get; set; }
        int DaysInSecondAgePeriod { get; set; }
        int DaysInThirdAgePeriod { get; set; }
        string DefaultAmendmentPaySummaryEmailBody { get; set; }
        string DefaultAmendmentPaySummaryEmailSubject { get; set; }
        decimal DefaultCreditLimitCustomer { get; set; }
        decimal DefaultCreditLimitSupplier { get; set; }
        int DefaultCustomerFreightTaxCodeId { get; set; }
        int? DefaultCustomerPriceLevelId { get; set; }
        int DefaultCustomerTaxStatusTaxCodeId { get; set; }
        string DefaultNewPaySummaryEmailBody { get; set; }
        string DefaultNewPaySummaryEmailSubject { get; set; }
        string DefaultPaySlipEmailBody { get; set; }
        string DefaultPaySlipEmailSubject { get; set; }
        string DefaultPurchaseInvoiceEmailBody { get; set; }
        string DefaultPurchaseInvoiceEmailSubject { get; set; }
        string DefaultPurchaseOrderEmailBody { get; set; }
        string DefaultPurchaseOrderEmailSubject { get; set; }
        string DefaultPurchaseQuoteEmailBody { get; set; }
        string DefaultPurchaseQuoteEmailSubject { get; set; }
        string DefaultReceiptEmailBody { get; set; }
        string DefaultReceiptEmailSubject { get; set; }
        string DefaultRemitEmailBody { get; set; }
        string DefaultRemitEmailSubject { get; set; }
        string DefaultSaleInvoiceEmailBody { get; set; }
        string DefaultSaleInvoiceEmailSubject { get; set; }
        string DefaultSaleOrderEmailBody { get; set; }
        string DefaultSaleOrderEmailSubject { get; set; }
        string DefaultSaleQuoteEmailBody { get; set; }
        string DefaultSaleQuoteEmailSubject { get; set; }
        ICompanySendEmailProfile DefaultSendEmailProfile { get; set; }
        int? DefaultSendEmailProfileId { get; set; }
        string DefaultStatementEmailBody { get; set; }
        string DefaultStatementEmailSubject { get; set; }
        int DefaultSupplierFreightTaxCodeId { get; set; }
        int DefaultSupplierTaxStatusTaxCodeId { get; set; }
        bool DeleteInvoiceQuote { get; set; }
        bool DeletePOQuote { get; set; }
        bool DisplayPayee { get; set; }
        PreferencesWarnForDuplicateOnPurchasesAction DuplicatePurchaseWarningType { get; set; }
        PreferencesWarnForDuplicateOnSaleAction DuplicateSaleWarningType { get; set; }
        bool GroupUndepositedFunds { get; set; }
        PreferencesIdentifyMonthlyAgeingPeriodsBy IdentifyAgeByMonthNumber { get; set; }
        bool IncludeInvoiceNumberInEmail { get; set; }
        bool IncludeInvoiceOrderNumberInEmail { get; set; }
        bool IncludeInvoiceQuoteNumberInEmail { get; set; }
        bool IncludePurchaseNumberInEmail { get; set; }
        bool IncludePurchaseOrderNumberInEmail { get; set; }
        bool IncludePurchaseQuoteNumberInEmail { get; set; }
        bool IsOnlineEmail { get; set; }
        bool IsStpRegistered { get; set; }
        PreferencesIfCreditLimitExceededOnSaleAction LimitCreditType { get; set; }
        bool LinkBackorderToInvoice { get; set; }
        bool LinkBackorderToPO { get; set; }
        bool LinkQuoteToPO { get; set; }
        DateTime? LockDate { get; set; }
        bool LockPeriods { get; set; }
        bool PrintAllYTDOnStub { get; set; }
        bool PrintOnlinePaymentInvoicePdfAppendix { get; set; }
        bool PrintPaymentSchedulesOnInvoicePdf { get; set; }
        bool RemindSession { get; set; }
        PreferencesUseCategoryTrackingAction RequireCategory { get; set; }
        DateTime? SmallBusinessEntityConcessionDate { get; set; }
        ITerm SupplierCreditTerms { get; set; }
        bool? TaxablePaymentsReporting { get; set; }
        bool TrackCategories { get; set; }
        bool UseAccountantLinkCode { get; set; }
        bool UseAuditTracking { get; set; }
        bool UseCreditLimitWarning { get; set; }
        bool UseDailyAging { get; set; }
        bool UseHybridLayout { get; set; }
        bool UseInventoryPrice { get; set; }
        bool UseLiveCurrencyRates { get; set; }
        bool UseMultiCurrency { get; set; }
        bool UseOnlineBackupRestore { get; set; }
        bool UseRetailManager { get; set; }
        bool UseSmallBusinessEntityConcessions { get; set; }
        bool UseTimesheets { get; set; }
        PreferencesUseTimesheetsAction UseTimesheetsAction { get; set; }
        System.DayOfWeek UseTimesheetsWeekStarts { get; set; }
        bool VendorUseCardTaxCode { get; set; }
        bool VerifyDataOnBackup { get; set; }
        bool WarnDuplicateCheque { get; set; }
        bool WarnDuplicateInvoice { get; set; }
        bool WarnDuplicatePO { get; set; }
        bool WarnTransactionNoJobAssigned { get; set; }
        bool WarnVendorHasNoABN { get; set; }
    }
}
