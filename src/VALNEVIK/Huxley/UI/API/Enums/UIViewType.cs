namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// The screens a context can be opened for.
    /// </summary>
    public enum UIViewType
    {
        None,
        MdiParentView,
        HomeScreen,
        EnterGeneralAccountingEvents,
        EnterCashPaymentEvent,
        EnterCashReceiptEvent,
        CashPaymentBillAllocate,
        CashPaymentElectronicPayment,
        CashPaymentPaySuper,
        CashReceiptBankDeposit,
        PurchaseInvoice,
        SaleInvoice,
        SchedulePayments,
        Welcome,
        UserLogin,
        PostLogin,
        CacheRefresh,
        OAuthSignIn,
        NewCompanyFile,
        Preferences,
        User,
        UACUserSelection,
        ValnevikIdentityLogin,
        CommandCenter,
        ToDoList,
        InTray,
        Attachment,
        PdfViewer,
        LibraryBrowser,
        CompanySendEmailProfile,
        CreateCopy,
    }
}
