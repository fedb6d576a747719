namespace VALNEVIK.Huxley.UI.Resources
{
    /// <summary>
    /// Display texts read by the UI model.
    /// </summary>
    public static class Languages
    {
        public const string Application_Provider = "VALNEVIK";

        public const string BankFeeds_Rule_ApplyToAllAccounts = "Rule apply to all accounts.";

        public const string CompanyFileTypeDescription_Local = "Local";

        public const string CompanyFileTypeDescription_LocalLibrary = "Local library";

        public const string CompanyFileTypeDescription_Network = "Network";

        public const string CompanyFileTypeDescription_Offline = "Offline";

        public const string CompanyFileTypeDescription_Online = "Online";

        public const string DEFAULT_CARD_ID = "Default card ID";

        public const string Enum_PurchaseRegisterStatus_CloseBill = "Closed bill";

        public const string Enum_PurchaseRegisterStatus_OpenBill = "Open bill";

        public const string Enum_Transactions_AutoIncrement = "Auto increment";

        public const string FileLockedMessage = "The company file is locked.";

        public const string Generic_UnableToPerformThisAction = "Unable to perform this action.";

        public const string MDIParentForm_EducationFile_Title = " - Education file";

        public const string ManageBankFeeds_Associated = "Associated";

        public const string ManageBankFeeds_NotAssociated = "Not associated";

        public const string ManageBankFeeds_ViewThisFeed = "View this feed";

        public const string Period_Thirteen = "Period 13";

        public const string ProductName = "Huxley";

        public const string TaxCode_Consolidated_ShortDescription = "Consolidated";

        public const string PartPayment_FinalPaymentDueDate_ToolTip = "The due date of the final payment.";

        public const string Enum_UIValidationCode_PaymentSchedule_ReceivableAmountBelowMinimumPrecision = "The receivable amount is below the minimum precision.";
        public const string RestoreOnlineFile_Failure = "The online company file could not be restored.";

        public const string RestoreOnlineFile_MustBeLoggedIntoCloud = "You must be signed in online to restore an online file.";

        public const string Restore_InActiveOnlineFile_Content = "The online company file is in use and cannot be restored now.";
    }
}
