/*
 * Holds display texts as public constants next to one resource manager that the static property
 * creates once and returns on every read. Because the texts are const, their values are copied
 * into each assembly that reads them when it is compiled, so a changed text reaches a caller only
 * after that caller is rebuilt, and reading one never runs this class's initializer. Texts
 * containing {0} or {1} are composite format strings: string.Format needs as many arguments as the
 * highest index plus one.
 */
namespace VALNEVIK.Huxley.UI.Resources
{
    /// <summary>
    /// Display texts read by the UI model.
    /// </summary>
    public static class Languages
    {
        /// <summary>
        /// Looks texts up by key.
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager { get; } = new LanguagesResourceManager();
        /// <summary>
        /// Like EqualsString, this text starts with a lower-case letter, unlike most texts here.
        /// </summary>
        public const string ActiitySlip_Perference_BillingUnits = "billing units";

        public const string Activity_Chargeable = "Chargeable";

        public const string Activity_Hourly = "Hourly";

        public const string Activity_NonChargeable = "Non-chargeable";

        public const string Activity_NonHourly = "Non-hourly";

        public const string Application_Provider = "VALNEVIK";

        public const string ChangeProductLevel_Activated_NoticeMessage = "The company file is activated: changing the product level needs a new activation.";

        /// <summary>
        /// Neither product-level notice has a placeholder, so neither needs string.Format
        /// arguments.
        /// </summary>
        public const string ChangeProductLevel_NotActivated_NoticeMessage = "The company file is not activated: the new product level applies when it is activated.";
        public const string BankFeeds_Rule_ApplyToAllAccounts = "Apply to all accounts";

        public const string Enum_ProductCode_NZPlat_Short = "Platinum";

        public const string Enum_ProductCode_NZStd_Short = "Standard";

        public const string Enum_ProductCode_PayrollSE_Short = "Payroll";

        public const string LibraryBrowser_CompanyFilesOnline_LibraryItems_Header = "Company files online";

        public const string LibraryBrowser_LoadingMessage = "Loading company files...";

        public const string LibraryBrowser_LocalServerUnavailable = "The library on this computer is not available.";

        public const string LibraryBrowser_OnlineFile_StatusActive = "Active";

        public const string LibraryBrowser_OnlineFile_StatusInBackup = "Backing up";

        public const string LibraryBrowser_OnlineFile_StatusRestoring = "Restoring";

        public const string LibraryBrowser_OnlineFile_StatusUpgrading = "Upgrading";

        public const string LibraryBrowser_SelectFile_FormCaption = "Open a company file";

        /// <summary>
        /// Takes one argument: formatted with "Sales" it gives "Company files in Sales".
        /// </summary>
        public const string LibraryBrowser_SelectFile_LibraryItems_Header = "Company files in {0}";

        public const string LibraryBrowser_SelectLocation_FormCaption = "Select a location";

        /// <summary>
        /// This and the WithoutLibrary header each take a single {0}; with "Office" the first gives
        /// "Select a location in the Office library" and the second "Select a location in Office".
        /// </summary>
        public const string LibraryBrowser_SelectLocation_LibraryItems_Header_WithLibrary = "Select a location in the {0} library";

        public const string LibraryBrowser_SelectLocation_LibraryItems_Header_WithoutLibrary = "Select a location in {0}";

        /// <summary>
        /// Formatted with "SERVER1" this gives "The library on SERVER1 could not be found."
        /// </summary>
        public const string NetworkMode_NetworkLibraryNotFound = "The library on {0} could not be found.";

        /// <summary>
        /// Needs two arguments: 19 and 5 give "This company file needs version 19.5 of the
        /// program."; passing only one makes string.Format throw a FormatException.
        /// </summary>
        public const string OnDecoratorFault_VersionException = "This company file needs version {0}.{1} of the program.";

        public const string CompanyFileTypeDescription_Local = "Local";

        public const string CompanyFileTypeDescription_LocalLibrary = "Local library";

        public const string CompanyFileTypeDescription_Network = "Network";

        public const string CompanyFileTypeDescription_Offline = "Offline";

        public const string CompanyFileTypeDescription_Online = "Online";

        public const string DEFAULT_CARD_ID = "Default card ID";

        public const string Enum_ActivityDetail_UnitDescription_Hour = "Hour";

        public const string Enum_PurchaseRegisterStatus_CloseBill = "Closed bill";

        public const string Enum_PurchaseRegisterStatus_OpenBill = "Open bill";

        public const string Enum_Transactions_AutoIncrement = "Auto increment";

        public const string Enum_UIViewType_PayBills = "Pay bills";

        public const string Enum_UIViewType_PayEmployees = "Pay employees";

        public const string Enum_UIViewType_PayLiabilities = "Pay liabilities";

        public const string Enum_UIViewType_SpendMoney = "Spend money";

        public const string FileLockedMessage = "The company file is locked.";

        public const string Generic_UnableToPerformThisAction = "Unable to perform this action.";

        /// <summary>
        /// Starts with a space and a dash so it can be appended straight after a title: ProductName
        /// followed by this text gives "Huxley - Education file".
        /// </summary>
        public const string MDIParentForm_EducationFile_Title = " - Education file";

        public const string ManageBankFeeds_Associated = "Associated";

        public const string ManageBankFeeds_NotAssociated = "Not associated";

        public const string ManageBankFeeds_ViewThisFeed = "View this feed";

        public const string Period_Thirteen = "Period 13";

        public const string ProductName = "Huxley";

        public const string TaxCode_Consolidated_ShortDescription = "Consolidated";

        public const string StandardPay_Group_Default = "Standard pay";

        public const string StandardPay_Group_Expenses = "Expenses";

        public const string StandardPay_Group_Entitlements = "Entitlements";

        public const string Enum_StatePayrollTaxPayrollCategoryType_Wages = "Wages";

        public const string Enum_StatePayrollTaxPayrollCategoryType_Superannuation = "Superannuation";

        public const string Enum_StatePayrollTaxPayrollCategoryType_Deductions = "Deductions";
        public const string PartPayment_FinalPaymentDueDate_ToolTip = "The due date of the final payment.";

        public const string Enum_UIValidationCode_PaymentSchedule_ReceivableAmountBelowMinimumPrecision = "The receivable amount is below the minimum precision.";

        /// <summary>
        /// The two currency defaults are one character each, "$" and ".".
        /// </summary>
        public const string CurrencyDetail_DefaultCurrencySymbol = "$";

        public const string CurrencyDetail_DefaultDecimalSymbol = ".";

        public const string EqualsString = "equals";

        public const string Currency_LocalCurrencyDescription = "Local currency";

        /// <summary>
        /// Ends with a space so a name can follow directly: with "Savings" appended it becomes
        /// "Transfer Savings".
        /// </summary>
        public const string TransferMoney_PrefixStatementText = "Transfer ";
        public const string RestoreOnlineFile_Failure = "The online company file could not be restored.";

        public const string RestoreOnlineFile_MustBeLoggedIntoCloud = "You must be signed in online to restore an online file.";

        public const string Restore_InActiveOnlineFile_Content = "The online company file is in use and cannot be restored now.";

        public const string Enum_SaleRegisterStatus_CloseInvoice = "Closed invoice";

        public const string Enum_InvoiceStatus_Open = "Open";

        public const string Enum_InvoiceStatus_Close = "Closed";

        /// <summary>
        /// The three SplitPayments option texts differ in name only by their final digit, 1 to 3,
        /// and are listed in that order.
        /// </summary>
        public const string SplitPayments_FakeDoorTesting_RadioGroupOptionContent1 = "Take the full amount now";

        public const string SplitPayments_FakeDoorTesting_RadioGroupOptionContent2 = "Take a deposit now and the rest later";

        public const string SplitPayments_FakeDoorTesting_RadioGroupOptionContent3 = "Split the amount into instalments";

        public const string EmailInvoices_SecureInvoicing_RestrictedNotificationDialog_Title = "Secure invoicing is restricted";

        /// <summary>
        /// {0} is filled with a day count: 14 gives "14 days left to set up secure invoicing".
        /// </summary>
        public const string EmailInvoices_SecureInvoicing_NonRestrictedNotificationDialog_Title = "{0} days left to set up secure invoicing";

        public const string EmailInvoices_SecureInvoicing_NonRestrictedNotificationDialog_Paragraph_1 = "Set up secure invoicing to keep e-mailing invoices.";

        public const string EmailInvoices_SecureInvoicing_NonRestrictedNotificationDialog_LinkText = "Find out more about secure invoicing.";

        public const string EmailInvoices_SecureInvoicing_NonRestrictedNotificationDialog_IngoreButtonText = "Ignore";

        public const string EmailInvoices_SecureInvoicing_RestrictedNotificationDialog_CancelButtonText = "Cancel";

        public const string SecureInvoicingMessageBox_HelpLinkText = "Help";

        public const string SecureInvoicingMessageBox_MyAccountLinkText = "My account";

        public const string SecureInvoicingMessageBox_Expired_Content_Paragraph_1 = "Secure invoicing has expired.";

        public const string SecureInvoicingMessageBox_Expired_Content_Paragraph_2 = "Upgrade to e-mail invoices again.";

        public const string SecureInvoicingMessageBox_UpgradeNow = "Upgrade now";
        /// <summary>
        /// The five SelectPayPeriod texts are plural unit names; only "Twice Monthly Periods" runs
        /// to several words, each capitalised.
        /// </summary>
        public const string SelectPayPeriod_Weeks = "Weeks";

        public const string SelectPayPeriod_Fortnights = "Fortnights";

        public const string SelectPayPeriod_TwiceMonthlyPeriods = "Twice Monthly Periods";

        public const string SelectPayPeriod_Months = "Months";

        public const string SelectPayPeriod_Quarters = "Quarters";

        public const string SelectEditEmployeesPay_NotExistCardName = "Not exist card name";
    }
}
