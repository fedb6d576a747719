/*
 * Adapts a company-preferences business object for the UI layer, exposing its settings as bindable
 * properties. Most properties read and write the wrapped BusinessObject directly. A few invert a
 * stored flag, turn a stored id into an enum, or hand out cached UI wrappers for credit terms and
 * tax codes. The concession-date getter can write a default back into the business object, and the
 * concession year derives from that date. ExtendUIRules adds bounds checks on that year to the
 * inherited validation rules. A cached wrapper is only rebuilt through its own setter, so its raw
 * id or term property and the wrapper can disagree.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.ServiceModel;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Utilities.General;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services;
using VALNEVIK.Huxley.UI.Model.Facades.CreditTerms;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    /// <summary>
    /// BusinessObject, Context, BuildUIObject and SuppressUIPropertyChanged are used here but not
    /// declared, so they come from the UIObject base class.
    /// </summary>
    public class UICompanyPreferences : UIObject<IIntCompanyPreferences>,
        IUICompanyPreferences
    {
        /// <summary>
        /// The preferences object passed in is handed to the base class and is what every
        /// BusinessObject access below reads and writes.
        /// </summary>
        public UICompanyPreferences(IIntCompanyPreferences preferences)
            : base(preferences)
        { }

        /// <summary>
        /// Properties of this shape are plain pass-throughs with no validation or conversion; the
        /// stored value is returned exactly as the business object holds it.
        /// </summary>
        public Boolean UseRetailManager
        {
            get { return BusinessObject.UseRetailManager; }
            set { BusinessObject.UseRetailManager = value; }
        }
        /// <summary>
        /// The getter returns false whatever is stored, while the setter writes the same flag that
        /// UseMultiCurrency2 exposes. Read the stored value through UseMultiCurrency2.
        /// </summary>
        [Obsolete]
        public Boolean UseMultiCurrency
        {
            get { return false; }
            set { BusinessObject.UseMultiCurrency = value; }
        }

        /// <summary>
        /// Shares the underlying UseMultiCurrency flag with the obsolete property above. Unlike
        /// that property, its getter returns what is actually stored.
        /// </summary>
        public Boolean UseMultiCurrency2
        {
            get { return BusinessObject.UseMultiCurrency; }
            set { BusinessObject.UseMultiCurrency = value; }
        }

        public Boolean UseLiveCurrencyRates
        {
            get { return BusinessObject.UseLiveCurrencyRates; }
            set { BusinessObject.UseLiveCurrencyRates = value; }
        }

        public Boolean WarnTransactionNoJobAssigned
        {
            get { return BusinessObject.WarnTransactionNoJobAssigned; }
            set { BusinessObject.WarnTransactionNoJobAssigned = value; }
        }

        public Boolean TrackCategories
        {
            get { return BusinessObject.TrackCategories; }
            set { BusinessObject.TrackCategories = value; }
        }

        public PreferencesUseCategoryTrackingAction RequireCategory
        {
            get { return BusinessObject.RequireCategory; }
            set { BusinessObject.RequireCategory = value; }
        }

        public Boolean UseTimesheets
        {
            get { return BusinessObject.UseTimesheets; }
            set { BusinessObject.UseTimesheets = value; }
        }

        public PreferencesUseTimesheetsAction UseTimesheetsAction
        {
            get { return BusinessObject.UseTimesheetsAction; }
            set { BusinessObject.UseTimesheetsAction = value; }
        }

        /// <summary>
        /// Writing this property also marks it dirty, so callers can tell the week start was
        /// explicitly assigned.
        /// </summary>
        public DayOfWeek UseTimesheetsWeekStarts
        {
            get { return BusinessObject.UseTimesheetsWeekStarts; }
            set
            {
                BusinessObject.UseTimesheetsWeekStarts = value;
                // The flag is set on every write, even when the new value equals the old one.
                IsUseTimesheetsWeekStartsDirty = true;
            }
        }

        /// <summary>
        /// Only the setter above can set this flag, and nothing in this class clears it. Once true,
        /// it stays true for the life of this instance.
        /// </summary>
        public Boolean IsUseTimesheetsWeekStartsDirty { get; private set; }

        public Boolean AutoCheckSpelling
        {
            get { return BusinessObject.AutoCheckSpelling; }
            set { BusinessObject.AutoCheckSpelling = value; }
        }

        public Boolean UseAccountantLinkCode
        {
            get { return BusinessObject.UseAccountantLinkCode; }
            set { BusinessObject.UseAccountantLinkCode = value; }
        }

        public Boolean UseHybridLayout
        {
            get { return BusinessObject.UseHybridLayout; }
            set { BusinessObject.UseHybridLayout = value; }
        }

        /// <summary>
        /// The attribute links this property to the business-entity property UseDailyAging, whose
        /// spelling differs from this property's name.
        /// </summary>
        [BusinessEntityPropertyMapping("UseDailyAging")]
        public Boolean UseDailyAgeing
        {
            get { return BusinessObject.UseDailyAging; }
            set { BusinessObject.UseDailyAging = value; }
        }

        /// <summary>
        /// Inverse view of UseDailyAgeing over the same stored flag. For example, setting this to
        /// true stores UseDailyAging = false, and reading it back gives !false = true. The two
        /// properties can therefore never both be true.
        /// </summary>
        public Boolean UseMonthlyAgeing
        {
            get { return !UseDailyAgeing; }
            set { UseDailyAgeing = !value; }
        }

        /// <summary>
        /// The three age-period day counts pass straight through. No range check or ordering
        /// between the first, second and third periods is enforced here.
        /// </summary>
        public Int32 DaysInFirstAgePeriod
        {
            get { return BusinessObject.DaysInFirstAgePeriod; }
            set { BusinessObject.DaysInFirstAgePeriod = value; }
        }

        public Int32 DaysInSecondAgePeriod
        {
            get { return BusinessObject.DaysInSecondAgePeriod; }
            set { BusinessObject.DaysInSecondAgePeriod = value; }
        }

        public Int32 DaysInThirdAgePeriod
        {
            get { return BusinessObject.DaysInThirdAgePeriod; }
            set { BusinessObject.DaysInThirdAgePeriod = value; }
        }

        public PreferencesIdentifyMonthlyAgeingPeriodsBy IdentifyAgeByMonthNumber
        {
            get { return BusinessObject.IdentifyAgeByMonthNumber; }
            set { BusinessObject.IdentifyAgeByMonthNumber = value; }
        }

        public Boolean PrintAllYTDOnStub
        {
            get { return BusinessObject.PrintAllYTDOnStub; }
            set { BusinessObject.PrintAllYTDOnStub = value; }
        }

        public Boolean UseSmallBusinessEntityConcessions
        {
            get { return BusinessObject.UseSmallBusinessEntityConcessions; }
            set { BusinessObject.UseSmallBusinessEntityConcessions = value; }
        }

        /// <summary>
        /// The getter writes a computed default into the business object whenever no date is stored
        /// or concessions are turned off. While concessions are off, any stored date is replaced on
        /// every read.
        /// </summary>
        public DateTime? SmallBusinessEntityConcessionDate
        {
            get
            {
                if (!BusinessObject.SmallBusinessEntityConcessionDate.HasValue
                    || !UseSmallBusinessEntityConcessions)
                {
                    // The default is the first day of the last fiscal month, moved back 11 months.
                    // For example, fiscal year Y with last fiscal month 6 gives the 1st of month 6
                    // of Y, then the 1st of month 7 of Y-1. That is the start of the twelve-month
                    // span ending with that month.
                    var accountingProps = Context.AccountingProperties;

                    // Change notification is suppressed only around the default write. The flag is
                    // lowered again right after, so explicit writes through the setter behave
                    // normally.
                    SuppressUIPropertyChanged = true;
                    BusinessObject.SmallBusinessEntityConcessionDate = new DateTime(
                        accountingProps.CurrentFiscalYear,
                        accountingProps.LastFiscalMonth,
                        1).AddMonths(-11);
                    SuppressUIPropertyChanged = false;
                }

                // This can never be null here. A missing value was just filled in, so callers such
                // as SmallBusinessEntityConcessionYear can use .Value safely.
                return BusinessObject.SmallBusinessEntityConcessionDate;
            }
            set { BusinessObject.SmallBusinessEntityConcessionDate = value; }
        }

        public Int32 SmallBusinessEntityConcessionYear
        {
            // Reading the year goes through the date getter, so it may itself write the default
            // date into the business object.
            get { return SmallBusinessEntityConcessionDate.Value.Year; }
            set
            {
                // Replaces only the year and keeps the month and day of the current date. For
                // example, the 1st of month 7 with value 2022 becomes the 1st of month 7 of 2022.
                // A stored 29 February moved to a non-leap year makes the DateTime constructor
                // throw ArgumentOutOfRangeException. When concessions are off, the next read
                // replaces this date with the default again.
                SmallBusinessEntityConcessionDate = new DateTime(
                    value,
                    SmallBusinessEntityConcessionDate.Value.Month,
                    SmallBusinessEntityConcessionDate.Value.Day);
            }
        }

        /// <summary>
        /// Nullable, so the unset state passes through as null alongside true and false.
        /// </summary>
        public Boolean? TaxablePaymentsReporting
        {
            get { return BusinessObject.TaxablePaymentsReporting; }
            set { BusinessObject.TaxablePaymentsReporting = value; }
        }

        public Boolean AutoLogForCheques
        {
            get { return BusinessObject.AutoLogForCheques; }
            set { BusinessObject.AutoLogForCheques = value; }
        }

        public Boolean AutoLogForDeposits
        {
            get { return BusinessObject.AutoLogForDeposits; }
            set { BusinessObject.AutoLogForDeposits = value; }
        }

        public Boolean DisplayPayee
        {
            get { return BusinessObject.DisplayPayee; }
            set { BusinessObject.DisplayPayee = value; }
        }

        public Boolean WarnDuplicateCheque
        {
            get { return BusinessObject.WarnDuplicateCheque; }
            set { BusinessObject.WarnDuplicateCheque = value; }
        }

        public Boolean GroupUndepositedFunds
        {
            get { return BusinessObject.GroupUndepositedFunds; }
            set { BusinessObject.GroupUndepositedFunds = value; }
        }
		
        /// <summary>
        /// The bank-feed automation flags are plain pass-throughs like the surrounding ones.
        /// </summary>
        public Boolean AutoApproveBankFeedMatches
        {
            get { return BusinessObject.AutoApproveBankFeedMatches; }
            set { BusinessObject.AutoApproveBankFeedMatches = value; }
        }

        public Boolean AutoAllocateBankFeedInvoiceBill
        {
            get { return BusinessObject.AutoAllocateBankFeedInvoiceBill; }
            set { BusinessObject.AutoAllocateBankFeedInvoiceBill = value; }
        }

        public Boolean AutoLogForSales
        {
            get { return BusinessObject.AutoLogForSales; }
            set { BusinessObject.AutoLogForSales = value; }
        }

        public Boolean WarnDuplicateInvoice
        {
            get { return BusinessObject.WarnDuplicateInvoice; }
            set { BusinessObject.WarnDuplicateInvoice = value; }
        }

        public PreferencesWarnForDuplicateOnSaleAction DuplicateSaleWarningType
        {
            get { return BusinessObject.DuplicateSaleWarningType; }
            set { BusinessObject.DuplicateSaleWarningType = value; }
        }

        public Boolean LinkBackorderToInvoice
        {
            get { return BusinessObject.LinkBackorderToInvoice; }
            set { BusinessObject.LinkBackorderToInvoice = value; }
        }

        /// <summary>
        /// This member is reached through a cast to ICompanyPreferences. The cast throws
        /// InvalidCastException if the business object does not implement that interface.
        /// </summary>
        public Boolean LinkQuoteToInvoice
        {
            get { return ((ICompanyPreferences)BusinessObject).LinkQuoteToInvoice; }
            set { ((ICompanyPreferences)BusinessObject).LinkQuoteToInvoice = value; }
        }

        public Boolean DeleteInvoiceQuote
        {
            get { return BusinessObject.DeleteInvoiceQuote; }
            set { BusinessObject.DeleteInvoiceQuote = value; }
        }

        public Boolean UseCreditLimitWarning
        {
            get { return BusinessObject.UseCreditLimitWarning; }
            set { BusinessObject.UseCreditLimitWarning = value; }
        }

        /// <summary>
        /// With no Context, the getter returns Undefined without touching the business object. The
        /// setter has no such check and always writes through.
        /// </summary>
        public PreferencesIfCreditLimitExceededOnSaleAction LimitCreditType
        {
            get
            {
                if (Context == null)
                    return PreferencesIfCreditLimitExceededOnSaleAction.Undefined;
                return BusinessObject.LimitCreditType;
            }
            set { BusinessObject.LimitCreditType = value; }
        }

        /// <summary>
        /// Auto-property held only on this UI object. It is never written to the business object,
        /// so it is lost when this instance is discarded.
        /// </summary>
        public String CreditLimitWarningPassword { get; set; }

        public Boolean AutoLogForPurchases
        {
            get { return BusinessObject.AutoLogForPurchases; }
            set { BusinessObject.AutoLogForPurchases = value; }
        }

        public Boolean WarnDuplicatePO
        {
            get { return BusinessObject.WarnDuplicatePO; }
            set { BusinessObject.WarnDuplicatePO = value; }
        }

        public PreferencesWarnForDuplicateOnPurchasesAction DuplicatePurchaseWarningType
        {
            get { return BusinessObject.DuplicatePurchaseWarningType; }
            set { BusinessObject.DuplicatePurchaseWarningType = value; }
        }

        public Boolean LinkBackorderToPO
        {
            get { return BusinessObject.LinkBackorderToPO; }
            set { BusinessObject.LinkBackorderToPO = value; }
        }

        public Boolean LinkQuoteToPO
        {
            get { return BusinessObject.LinkQuoteToPO; }
            set { BusinessObject.LinkQuoteToPO = value; }
        }

        public Boolean DeletePOQuote
        {
            get { return BusinessObject.DeletePOQuote; }
            set { BusinessObject.DeletePOQuote = value; }
        }

        public Boolean WarnVendorHasNoABN
        {
            get { return BusinessObject.WarnVendorHasNoABN; }
            set { BusinessObject.WarnVendorHasNoABN = value; }
        }

        public Boolean AllowNegativeInventory
        {
            get { return BusinessObject.AllowNegativeInventory; }
            set { BusinessObject.AllowNegativeInventory = value; }
        }

        public Boolean UseInventoryPrice
        {
            get { return BusinessObject.UseInventoryPrice; }
            set { BusinessObject.UseInventoryPrice = value; }
        }

        public Boolean ChangeableTransactions
        {
            get { return BusinessObject.ChangeableTransactions; }
            set { BusinessObject.ChangeableTransactions = value; }
        }

        /// <summary>
        /// Inverse view of ChangeableTransactions: setting this true stores ChangeableTransactions
        /// = false.
        /// </summary>
        public Boolean TransactionsCantBeChanged
        {
            get { return !ChangeableTransactions; }
            set { ChangeableTransactions = !value; }
        }

        public Boolean LockPeriods
        {
            get { return BusinessObject.LockPeriods; }
            set { BusinessObject.LockPeriods = value; }
        }

        /// <summary>
        /// Nullable. A null lock date passes through unchanged and is independent of the
        /// LockPeriods flag here.
        /// </summary>
        public DateTime? LockDate
        {
            get { return BusinessObject.LockDate; }
            set { BusinessObject.LockDate = value; }
        }

        public Boolean RemindSession
        {
            get { return BusinessObject.RemindSession; }
            set { BusinessObject.RemindSession = value; }
        }

        public Boolean VerifyDataOnBackup
        {
            get { return BusinessObject.VerifyDataOnBackup; }
            set { BusinessObject.VerifyDataOnBackup = value; }
        }

        public Boolean ConfirmOnline
        {
            get { return BusinessObject.ConfirmOnline; }
            set { BusinessObject.ConfirmOnline = value; }
        }

        public Boolean UseAuditTracking
        {
            get { return BusinessObject.UseAuditTracking; }
            set { BusinessObject.UseAuditTracking = value; }
        }

        /// <summary>
        /// Like CreditLimitWarningPassword, this lives only on this UI object and is not mapped to
        /// any business-object property.
        /// </summary>
        public Boolean IntegrateMPoweredServices { get; set; }

        /// <summary>
        /// Inverse of UseOnlineBackupRestore over the same stored flag, so the online and offline
        /// options are always opposite.
        /// </summary>
        public Boolean UseOfflineBackupRestore
        {
            get { return !BusinessObject.UseOnlineBackupRestore; }
            set { BusinessObject.UseOnlineBackupRestore = !value; }
        }

        public Boolean UseOnlineBackupRestore
        {
            get { return BusinessObject.UseOnlineBackupRestore; }
            set { BusinessObject.UseOnlineBackupRestore = value; }
        }

        public Boolean IncludeInvoiceNumberInEmail
        {
            get { return BusinessObject.IncludeInvoiceNumberInEmail; }
            set { BusinessObject.IncludeInvoiceNumberInEmail = value; }
        }

        /// <summary>
        /// Email subjects and bodies pass through as given, with no trimming or defaulting of null
        /// or empty text.
        /// </summary>
        public String DefaultSaleInvoiceEmailSubject
        {
            get { return BusinessObject.DefaultSaleInvoiceEmailSubject; }
            set { BusinessObject.DefaultSaleInvoiceEmailSubject = value; }
        }

        public String DefaultSaleInvoiceEmailBody
        {
            get { return BusinessObject.DefaultSaleInvoiceEmailBody; }
            set { BusinessObject.DefaultSaleInvoiceEmailBody = value; }
        }

        public Boolean IncludeInvoiceQuoteNumberInEmail
        {
            get { return BusinessObject.IncludeInvoiceQuoteNumberInEmail; }
            set { BusinessObject.IncludeInvoiceQuoteNumberInEmail = value; }
        }

        public String DefaultSaleQuoteEmailSubject
        {
            get { return BusinessObject.DefaultSaleQuoteEmailSubject; }
            set { BusinessObject.DefaultSaleQuoteEmailSubject = value; }
        }

        public String DefaultSaleQuoteEmailBody
        {
            get { return BusinessObject.DefaultSaleQuoteEmailBody; }
            set { BusinessObject.DefaultSaleQuoteEmailBody = value; }
        }

        public Boolean IncludeInvoiceOrderNumberInEmail
        {
            get { return BusinessObject.IncludeInvoiceOrderNumberInEmail; }
            set { BusinessObject.IncludeInvoiceOrderNumberInEmail = value; }
        }

        public String DefaultSaleOrderEmailSubject
        {
            get { return BusinessObject.DefaultSaleOrderEmailSubject; }
            set { BusinessObject.DefaultSaleOrderEmailSubject = value; }
        }

        public String DefaultSaleOrderEmailBody
        {
            get { return BusinessObject.DefaultSaleOrderEmailBody; }
            set { BusinessObject.DefaultSaleOrderEmailBody = value; }
        }

        public Boolean IncludePurchaseNumberInEmail
        {
            get { return BusinessObject.IncludePurchaseNumberInEmail; }
            set { BusinessObject.IncludePurchaseNumberInEmail = value; }
        }

        public String DefaultPurchaseInvoiceEmailSubject
        {
            get { return BusinessObject.DefaultPurchaseInvoiceEmailSubject; }
            set { BusinessObject.DefaultPurchaseInvoiceEmailSubject = value; }
        }

        public String DefaultPurchaseInvoiceEmailBody
        {
            get { return BusinessObject.DefaultPurchaseInvoiceEmailBody; }
            set { BusinessObject.DefaultPurchaseInvoiceEmailBody = value; }
        }

        public Boolean IncludePurchaseQuoteNumberInEmail
        {
            get { return BusinessObject.IncludePurchaseQuoteNumberInEmail; }
            set { BusinessObject.IncludePurchaseQuoteNumberInEmail = value; }
        }

        public String DefaultPurchaseQuoteEmailSubject
        {
            get { return BusinessObject.DefaultPurchaseQuoteEmailSubject; }
            set { BusinessObject.DefaultPurchaseQuoteEmailSubject = value; }
        }

        public String DefaultPurchaseQuoteEmailBody
        {
            get { return BusinessObject.DefaultPurchaseQuoteEmailBody; }
            set { BusinessObject.DefaultPurchaseQuoteEmailBody = value; }
        }

        public Boolean IncludePurchaseOrderNumberInEmail
        {
            get { return BusinessObject.IncludePurchaseOrderNumberInEmail; }
            set { BusinessObject.IncludePurchaseOrderNumberInEmail = value; }
        }

        public String DefaultPurchaseOrderEmailSubject
        {
            get { return BusinessObject.DefaultPurchaseOrderEmailSubject; }
            set { BusinessObject.DefaultPurchaseOrderEmailSubject = value; }
        }

        public String DefaultPurchaseOrderEmailBody
        {
            get { return BusinessObject.DefaultPurchaseOrderEmailBody; }
            set { BusinessObject.DefaultPurchaseOrderEmailBody = value; }
        }

        public String DefaultStatementEmailSubject
        {
            get { return BusinessObject.DefaultStatementEmailSubject; }
            set { BusinessObject.DefaultStatementEmailSubject = value; }
        }

        public String DefaultStatementEmailBody
        {
            get { return BusinessObject.DefaultStatementEmailBody; }
            set { BusinessObject.DefaultStatementEmailBody = value; }
        }

        public String DefaultReceiptEmailSubject
        {
            get { return BusinessObject.DefaultReceiptEmailSubject; }
            set { BusinessObject.DefaultReceiptEmailSubject = value; }
        }

        public String DefaultReceiptEmailBody
        {
            get { return BusinessObject.DefaultReceiptEmailBody; }
            set { BusinessObject.DefaultReceiptEmailBody = value; }
        }

        public String DefaultRemitEmailSubject
        {
            get { return BusinessObject.DefaultRemitEmailSubject; }
            set { BusinessObject.DefaultRemitEmailSubject = value; }
        }

        public String DefaultRemitEmailBody
        {
            get { return BusinessObject.DefaultRemitEmailBody; }
            set { BusinessObject.DefaultRemitEmailBody = value; }
        }

        public String DefaultPaySlipEmailSubject
        {
            get { return BusinessObject.DefaultPaySlipEmailSubject; }
            set { BusinessObject.DefaultPaySlipEmailSubject = value; }
        }

        public String DefaultPaySlipEmailBody
        {
            get { return BusinessObject.DefaultPaySlipEmailBody; }
            set { BusinessObject.DefaultPaySlipEmailBody = value; }
        }

        public String DefaultNewPaySummaryEmailSubject
        {
            get { return BusinessObject.DefaultNewPaySummaryEmailSubject; }
            set { BusinessObject.DefaultNewPaySummaryEmailSubject = value; }
        }

        public String DefaultNewPaySummaryEmailBody
        {
            get { return BusinessObject.DefaultNewPaySummaryEmailBody; }
            set { BusinessObject.DefaultNewPaySummaryEmailBody = value; }
        }

        public String DefaultAmendmentPaySummaryEmailSubject
        {
            get { return BusinessObject.DefaultAmendmentPaySummaryEmailSubject; }
            set { BusinessObject.DefaultAmendmentPaySummaryEmailSubject = value; }
        }

        public String DefaultAmendmentPaySummaryEmailBody
        {
            get { return BusinessObject.DefaultAmendmentPaySummaryEmailBody; }
            set { BusinessObject.DefaultAmendmentPaySummaryEmailBody = value; }
        }

        /// <summary>
        /// Exposes the same stored term as CustomerCreditTerms, but as the raw ITerm. A write here
        /// leaves _customerCreditTerm untouched, so CustomerCreditTerms keeps returning the wrapper
        /// it built earlier.
        /// </summary>
        public ITerm DefaultCustomerTerms
        {
            get { return BusinessObject.CustomerCreditTerms; }
            set { BusinessObject.CustomerCreditTerms = value; }
        }

        /// <summary>
        /// Raw counterpart of SupplierCreditTerms. A write here does not reset _supplierCreditTerm
        /// either.
        /// </summary>
        public ITerm DefaultSupplierTerms
        {
            get { return BusinessObject.SupplierCreditTerms; }
            set { BusinessObject.SupplierCreditTerms = value; }
        }

        /// <summary>
        /// Cached UI wrapper for the customer term; null means it has not been built yet, or was
        /// reset by the setter.
        /// </summary>
        private UITerm _customerCreditTerm;
        public UITerm CustomerCreditTerms
        {
            get
            {
                // The wrapper is built on first read and reused afterwards. If BuildUIObject
                // returns null, the build is retried on the next read.
                if (_customerCreditTerm == null)
                {
                    _customerCreditTerm = BuildUIObject<ITerm, UITerm>(BusinessObject.CustomerCreditTerms);
                }

                return _customerCreditTerm;
            }
            set
            {
                // A null assignment is ignored, leaving both the cache and the stored term
                // unchanged.
                if (value != null)
                {
                    // The cache is cleared rather than set to value, so the next read builds a new
                    // wrapper around the stored term instead of returning the caller's instance.
                    _customerCreditTerm = null;
                    BusinessObject.CustomerCreditTerms = value.BusinessObject;
                }
            }
        }

        private UITerm _supplierCreditTerm;
        /// <summary>
        /// Same lazy-cache and reset pattern as CustomerCreditTerms, applied to the supplier term
        /// and _supplierCreditTerm.
        /// </summary>
        public UITerm SupplierCreditTerms
        {
            get
            {
                if (_supplierCreditTerm == null)
                {
                    _supplierCreditTerm = BuildUIObject<ITerm, UITerm>(BusinessObject.SupplierCreditTerms);
                }

                return _supplierCreditTerm;
            }
            set
            {
                if (value != null)
                {
                    _supplierCreditTerm = null;
                    BusinessObject.SupplierCreditTerms = value.BusinessObject;
                }
            }
        }

        /// <summary>
        /// Raw nullable id behind DefaultCustomerPriceLevel. Values outside the enum range are
        /// stored as given here.
        /// </summary>
        public Int32? DefaultCustomerPriceLevelId
        {
            get { return BusinessObject.DefaultCustomerPriceLevelId; }
            set { BusinessObject.DefaultCustomerPriceLevelId = value; }
        }

        [BusinessEntityPropertyMapping("DefaultCustomerPriceLevelId")]
        public PreferencesTermsPriceLevel DefaultCustomerPriceLevel
        {
            get
            {
                // Only ids within Std..Level6 inclusive are cast to the enum. A null id makes both
                // lifted comparisons false, so null, like any out-of-range id, reads as Std.
                if (BusinessObject.DefaultCustomerPriceLevelId >= (Int32)PreferencesTermsPriceLevel.Std
                    && BusinessObject.DefaultCustomerPriceLevelId <= (Int32)PreferencesTermsPriceLevel.Level6)
                    return (PreferencesTermsPriceLevel)BusinessObject.DefaultCustomerPriceLevelId;

                return PreferencesTermsPriceLevel.Std;
            }
            set
            {
                // Std or anything below it is stored as null rather than as a number. Assigning
                // Std and reading it back therefore goes through null and still yields Std.
                if (value > PreferencesTermsPriceLevel.Std)
                    BusinessObject.DefaultCustomerPriceLevelId = (Int32)value;
                else
                    BusinessObject.DefaultCustomerPriceLevelId = null;
            }
        }

        public Boolean CustomerUseCardTaxCode
        {
            get { return BusinessObject.CustomerUseCardTaxCode; }
            set { BusinessObject.CustomerUseCardTaxCode = value; }
        }

        public Boolean VendorUseCardTaxCode
        {
            get { return BusinessObject.VendorUseCardTaxCode; }
            set { BusinessObject.VendorUseCardTaxCode = value; }
        }

        /// <summary>
        /// Raw tax-code id. Writing it does not refresh the cached customerTaxCode wrapper, so
        /// DefaultCustomerTaxStatusTaxCode may still return the wrapper for the previous id.
        /// </summary>
        public Int32 DefaultCustomerTaxStatusTaxCodeId
        {
            get { return BusinessObject.DefaultCustomerTaxStatusTaxCodeId; }
            set { BusinessObject.DefaultCustomerTaxStatusTaxCodeId = value; }
        }

        /// <summary>
        /// Cache for DefaultCustomerTaxStatusTaxCode; null means it will be rebuilt from the stored
        /// id on the next read.
        /// </summary>
        private UITaxCode customerTaxCode;

        [BusinessEntityPropertyMapping("DefaultCustomerTaxStatusTaxCodeId")]
        public UITaxCode DefaultCustomerTaxStatusTaxCode
        {
            get
            {
                // The wrapper is looked up through the tax-code service by the stored id,
                // converted to int? to match the BuildUIObject overload.
                if (customerTaxCode == null)
                    customerTaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>((int?)BusinessObject.DefaultCustomerTaxStatusTaxCodeId);

                return customerTaxCode;
            }
            set
            {
                // A non-null value is cached as given and its Id is stored. A null value leaves
                // the stored id unchanged and rebuilds the wrapper from it, so assigning null acts
                // as a refresh rather than a clear.
                if (value != null)
                {
                    customerTaxCode = value;
                    BusinessObject.DefaultCustomerTaxStatusTaxCodeId = value.Id;
                }
                else
                    customerTaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>((int?)BusinessObject.DefaultCustomerTaxStatusTaxCodeId);
            }
        }

        /// <summary>
        /// Raw supplier tax-status id; writing it does not refresh supplierTaxCode.
        /// </summary>
        public Int32 DefaultSupplierTaxStatusTaxCodeId
        {
            get { return BusinessObject.DefaultSupplierTaxStatusTaxCodeId; }
            set { BusinessObject.DefaultSupplierTaxStatusTaxCodeId = value; }
        }

        private UITaxCode supplierTaxCode;

        /// <summary>
        /// Same cache-and-refresh pattern as DefaultCustomerTaxStatusTaxCode, backed by
        /// supplierTaxCode and DefaultSupplierTaxStatusTaxCodeId.
        /// </summary>
        [BusinessEntityPropertyMapping("DefaultSupplierTaxStatusTaxCodeId")]
        public UITaxCode DefaultSupplierTaxStatusTaxCode
        {
            get
            {
                if (supplierTaxCode == null)
                    supplierTaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>((int?)BusinessObject.DefaultSupplierTaxStatusTaxCodeId);

                return supplierTaxCode;
            }
            set
            {
                if (value != null)
                {
                    supplierTaxCode = value;
                    BusinessObject.DefaultSupplierTaxStatusTaxCodeId = value.Id;
                }
                else
                    supplierTaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>((int?)BusinessObject.DefaultSupplierTaxStatusTaxCodeId);
            }
        }

        /// <summary>
        /// Raw customer freight tax-code id; writing it does not refresh customerFreightTaxCode.
        /// </summary>
        public Int32 DefaultCustomerFreightTaxCodeId
        {
            get { return BusinessObject.DefaultCustomerFreightTaxCodeId; }
            set { BusinessObject.DefaultCustomerFreightTaxCodeId = value; }
        }

        private UITaxCode customerFreightTaxCode;

        /// <summary>
        /// Same pattern again for customer freight: a non-null value is cached and its Id stored,
        /// while null rebuilds from the current id.
        /// </summary>
        [BusinessEntityPropertyMapping("DefaultCustomerFreightTaxCodeId")]
        public UITaxCode DefaultCustomerFreightTaxCode
        {
            get
            {
                if (customerFreightTaxCode == null)
                    customerFreightTaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>((int?)BusinessObject.DefaultCustomerFreightTaxCodeId);

                return customerFreightTaxCode;
            }
            set
            {
                if (value != null)
                {
                    customerFreightTaxCode = value;
                    BusinessObject.DefaultCustomerFreightTaxCodeId = value.Id;
                }
                else
                    customerFreightTaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>((int?)BusinessObject.DefaultCustomerFreightTaxCodeId);
            }
        }

        /// <summary>
        /// Raw supplier freight tax-code id; writing it does not refresh supplierFreightTaxCode.
        /// </summary>
        public Int32 DefaultSupplierFreightTaxCodeId
        {
            get { return BusinessObject.DefaultSupplierFreightTaxCodeId; }
            set { BusinessObject.DefaultSupplierFreightTaxCodeId = value; }
        }

        private UITaxCode supplierFreightTaxCode;

        /// <summary>
        /// Same cache-and-refresh pattern, backed by supplierFreightTaxCode and
        /// DefaultSupplierFreightTaxCodeId.
        /// </summary>
        [BusinessEntityPropertyMapping("DefaultSupplierFreightTaxCodeId")]
        public UITaxCode DefaultSupplierFreightTaxCode
        {
            get
            {
                if (supplierFreightTaxCode == null)
                    supplierFreightTaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>((int?)BusinessObject.DefaultSupplierFreightTaxCodeId);

                return supplierFreightTaxCode;
            }
            set
            {
                if (value != null)
                {
                    supplierFreightTaxCode = value;
                    BusinessObject.DefaultSupplierFreightTaxCodeId = value.Id;
                }
                else
                    supplierFreightTaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>((int?)BusinessObject.DefaultSupplierFreightTaxCodeId);
            }
        }

        /// <summary>
        /// Default credit limits pass through with no sign or range check here.
        /// </summary>
        public Decimal DefaultCreditLimitCustomer
        {
            get { return BusinessObject.DefaultCreditLimitCustomer; }
            set { BusinessObject.DefaultCreditLimitCustomer = value; }
        }

        public Decimal DefaultCreditLimitSupplier
        {
            get { return BusinessObject.DefaultCreditLimitSupplier; }
            set { BusinessObject.DefaultCreditLimitSupplier = value; }
        }

        /// <summary>
        /// Raw nullable id of the default send-email profile. DefaultCompanySendEmailProfile
        /// further down exposes the profile object itself.
        /// </summary>
        public Int32? DefaultSendEmailProfileId
        {
            get { return BusinessObject.DefaultSendEmailProfileId; }
            set { BusinessObject.DefaultSendEmailProfileId = value; }
        }

        public Boolean IsOnlineEmail
        {
            get { return BusinessObject.IsOnlineEmail; }
            set { BusinessObject.IsOnlineEmail = value; }
        }

        /// <summary>
        /// Returns the inherited UI rules plus three rules on SmallBusinessEntityConcessionYear: a
        /// maximum of 9999, a minimum of 2001 and a non-negative check. Base rules come first in
        /// the returned list.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var baseUiRules = base.ExtendUIRules(uiRules);

            var extendedUiRules = new List<IUIBusinessRuleDescriptor>();
            // A null result from the base call is tolerated, in which case the list holds only the
            // three rules added below.
            if (baseUiRules != null)
            {
                extendedUiRules.AddRange(baseUiRules);
            }

            IUIBusinessRuleDescriptor uiBusinessRuleDescriptor;
            // An upper bound of 9999 matches the largest year DateTime accepts, so a year that
            // passes this rule cannot make the year setter's DateTime constructor fail on range.
            uiBusinessRuleDescriptor = new UIBusinessRuleDescriptor(
                GetType(),
                nameof(SmallBusinessEntityConcessionYear),
                "CommonBusinessRules.IntegerMaxValue",
                "CommonBusinessRules.IntegerMaxValue",
                new List<RuleParameter>
                {
                    new RuleParameter { Name = string.Empty, Value = "9999" } // limit to younger than the year 10000
                });
            extendedUiRules.Add(uiBusinessRuleDescriptor);

            // The interpolated string simply yields the text "2001"; rule parameter values are
            // passed as strings.
            uiBusinessRuleDescriptor = new UIBusinessRuleDescriptor(
                GetType(),
                nameof(SmallBusinessEntityConcessionYear),
                "CommonBusinessRules.IntegerMinValue",
                "CommonBusinessRules.IntegerMinValue",
                new List<RuleParameter>
                {
                    new RuleParameter { Name = string.Empty, Value = $@"{2001}" } // limit to not before the year 2001
                });
            extendedUiRules.Add(uiBusinessRuleDescriptor);

            // This rule gets a single default-constructed RuleParameter, with no name or value
            // set.
            uiBusinessRuleDescriptor = new UIBusinessRuleDescriptor(
                GetType(),
                nameof(SmallBusinessEntityConcessionYear),
                "CommonBusinessRules.IntegerNotNegative",
                "CommonBusinessRules.IntegerNotNegative",
                new List<RuleParameter>
                {
                    new RuleParameter()
                });
            extendedUiRules.Add(uiBusinessRuleDescriptor);

            return extendedUiRules;
        }

        /// <summary>
        /// Read-only; the change counter is converted to an unsigned 64-bit value through the
        /// ToUlong extension.
        /// </summary>
        public UInt64 RowVersion
        {
            get { return BusinessObject.ChangeCtr.ToUlong(); }
        }

        /// <summary>
        /// Pass-through for the profile object. This class does not keep it in step with
        /// DefaultSendEmailProfileId.
        /// </summary>
        public ICompanySendEmailProfile DefaultCompanySendEmailProfile
        {
            get { return BusinessObject.DefaultSendEmailProfile; }
            set { BusinessObject.DefaultSendEmailProfile = value; }
        }

		/// <summary>
		/// Plain pass-through flag like the others.
		/// </summary>
		public Boolean IsStpRegistered
        {
            get { return BusinessObject.IsStpRegistered; }
            set { BusinessObject.IsStpRegistered = value; }
        }
        /// <summary>
        /// These two invoice-PDF printing flags pass straight through to the business object.
        /// </summary>
        public Boolean PrintOnlinePaymentInvoicePdfAppendix
        {
            get { return BusinessObject.PrintOnlinePaymentInvoicePdfAppendix; }
            set { BusinessObject.PrintOnlinePaymentInvoicePdfAppendix = value; }
        }
        public Boolean PrintPaymentSchedulesOnInvoicePdf
        {
            get { return BusinessObject.PrintPaymentSchedulesOnInvoicePdf; }
            set { BusinessObject.PrintPaymentSchedulesOnInvoicePdf = value; }
        }
    }
}
