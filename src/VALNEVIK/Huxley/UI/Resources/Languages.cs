namespace VALNEVIK.Huxley.UI.Resources
{
    /// <summary>
    /// Display texts read by the UI model.
    /// </summary>
    public static class Languages
    {
        public const string Application_Provider = "VALNEVIK";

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

        public const string StandardPay_Group_Default = "Standard pay";

        public const string StandardPay_Group_Expenses = "Expenses";

        public const string StandardPay_Group_Entitlements = "Entitlements";

        public const string Enum_StatePayrollTaxPayrollCategoryType_Wages = "Wages";

        public const string Enum_StatePayrollTaxPayrollCategoryType_Superannuation = "Superannuation";

        public const string Enum_StatePayrollTaxPayrollCategoryType_Deductions = "Deductions";
    }
}
