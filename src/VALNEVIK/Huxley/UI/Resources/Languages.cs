namespace VALNEVIK.Huxley.UI.Resources
{
    /// <summary>
    /// Display texts read by the UI model.
    /// </summary>
    public static class Languages
    {
        public const string Application_Provider = "VALNEVIK";

        public const string ChangeProductLevel_Activated_NoticeMessage = "The company file is activated: changing the product level needs a new activation.";

        public const string ChangeProductLevel_NotActivated_NoticeMessage = "The company file is not activated: the new product level applies when it is activated.";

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

        public const string Period_Thirteen = "Period 13";

        public const string ProductName = "Huxley";

        public const string TaxCode_Consolidated_ShortDescription = "Consolidated";
    }
}
