using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Context;

namespace VALNEVIK.Huxley.UI.Model
{
    /// <summary>
    /// Maps each view type to the context class that serves its screen.
    /// </summary>
    public static class UIContextMapping
    {
        private static readonly Dictionary<UIViewType, Type> ContextTypes = new Dictionary<UIViewType, Type>
        {
            { UIViewType.MdiParentView, typeof(MdiParentContext) },
            { UIViewType.HomeScreen, typeof(MdiParentContext) },
            { UIViewType.Welcome, typeof(WelcomeContext) },
            { UIViewType.UserLogin, typeof(UserLoginContext) },
            { UIViewType.PostLogin, typeof(PostLoginContext) },
            { UIViewType.CacheRefresh, typeof(CacheRefreshContext) },
            { UIViewType.Item, typeof(ItemContext) },
            { UIViewType.ItemList, typeof(ItemListContext) },
            { UIViewType.ItemRegister, typeof(ItemRegisterContext) },
            { UIViewType.AdjustInventory, typeof(AdjustInventoryContext) },
            { UIViewType.AutoBuildItem, typeof(AutoBuildItemContext) },
            { UIViewType.BuildItems, typeof(BuildItemsContext) },
            { UIViewType.CountInventory, typeof(CountInventoryContext) },
            { UIViewType.SetItemPricesList, typeof(SetItemPricesListContext) },
            { UIViewType.JobDetail, typeof(JobDetailContext) },
            { UIViewType.JobList, typeof(JobListContext) },
            { UIViewType.JobBalances, typeof(JobBalancesContext) },
            { UIViewType.BalancesJob, typeof(BalancesJobContext) },
            { UIViewType.JobReimburse, typeof(JobReimburseContext) },
            { UIViewType.ActivityDetail, typeof(ActivityDetailContext) },
            { UIViewType.ActivityList, typeof(ActivityListContext) },
            { UIViewType.ActivityLog, typeof(ActivityLogContext) },
            { UIViewType.ActivitySlip, typeof(ActivitySlipContext) },
            { UIViewType.MultipleActivitySlip, typeof(MultipleActivitySlipContext) },
            { UIViewType.TimesheetEntry, typeof(TimesheetEntryContext) },
            { UIViewType.TimeBillingInvoice, typeof(TimeBillingInvoiceContext) },
            { UIViewType.OAuthSignIn, typeof(OAuthLoginContext) },
            { UIViewType.Preferences, typeof(PreferencesContext) },
            { UIViewType.User, typeof(UserContext) },
            { UIViewType.UACUserSelection, typeof(UACUserSelectionContext) },
            { UIViewType.ValnevikIdentityLogin, typeof(Context.ARLive.ValnevikIdentityLoginContext) },
            { UIViewType.PdfViewer, typeof(PdfViewerContext) },
            { UIViewType.CompanySendEmailProfile, typeof(CompanySendEmailProfileContext) },
            { UIViewType.CreateCopy, typeof(CreateCopyContext) },
            { UIViewType.InTray, typeof(InTrayContext) },
            { UIViewType.Attachment, typeof(AttachmentContext) },
            { UIViewType.ToDoList, typeof(ToDoListContext) },
            { UIViewType.Card, typeof(CardContext) },
            { UIViewType.CardList, typeof(CardListContext) },
            { UIViewType.CombinedCards, typeof(CombinedCardsContext) },
            { UIViewType.ContactLog, typeof(ContactLogContext) },
            { UIViewType.ContactLogList, typeof(ContactLogListContext) },
            { UIViewType.CreatePersonalisedLettersAdvancedSearch, typeof(CreatePersonalisedLettersAdvancedSearchContext) },
            { UIViewType.CustomListsFieldsandNames, typeof(CustomListsFieldsandNamesContext) },
            { UIViewType.CustomListsValue, typeof(CustomListsValueContext) },
            { UIViewType.Identifier, typeof(IdentifierContext) },
            { UIViewType.OutlookSync, typeof(OutlookSyncContext) },
            { UIViewType.Comment, typeof(CommentContext) },
            { UIViewType.ReferralSource, typeof(ReferralSourceContext) },
            { UIViewType.ShippingMethod, typeof(ShippingMethodContext) },
            { UIViewType.PaymentMethod, typeof(PaymentMethodContext) },
            { UIViewType.BalancesCustomer, typeof(BalancesCustomerContext) },
            { UIViewType.BalancesSupplier, typeof(BalancesSupplierContext) },
            { UIViewType.BankRegister, typeof(BankRegisterContext) },
            { UIViewType.SpendMoney, typeof(SpendMoneyContext) },
            { UIViewType.ReceiveMoney, typeof(ReceiveMoneyContext) },
            { UIViewType.TransferMoneyEvent, typeof(TransferMoneyEventContext) },
            { UIViewType.TransferMoneyTemplate, typeof(TransferMoneyTemplateContext) },
            { UIViewType.PrepareBankDeposit, typeof(PrepareBankDepositContext) },
            { UIViewType.BankDepositAdjustments, typeof(BankDepositAdjustmentsContext) },
            { UIViewType.PrepareElectronicPayments, typeof(PrepareElectronicPaymentsContext) },
            { UIViewType.ReconcileAccounts, typeof(ReconcileAccountsContext) },
            { UIViewType.BankFeedRuleDetail, typeof(BankFeedRuleDetailContext) },
            { UIViewType.BankFeedsFindTransaction, typeof(BankFeedsFindTransactionContext) },
            { UIViewType.BankFeedsMatchTransaction, typeof(BankFeedsMatchTransactionContext) },
            { UIViewType.BankFeedsRuleList, typeof(BankFeedsRuleListContext) },
            { UIViewType.ManageBankFeeds, typeof(ManageBankFeedsContext) },
            { UIViewType.PrintingCheques, typeof(PrintingChequesContext) },
            { UIViewType.LinkExistingSpendMoney, typeof(LinkExistingSpendMoneyContext) },
            { UIViewType.Backup, typeof(BackupContext) },
            { UIViewType.Restore, typeof(RestoreContext) },
            { UIViewType.CheckInCompanyFile, typeof(CheckInCompanyFileContext) },
            { UIViewType.UploadOfflineFile, typeof(UploadOfflineFileContext) },
            { UIViewType.SyncDownOnlineCompanyFileProgressBar, typeof(SyncDownOnlineCompanyFileProgressBarContext) },
            { UIViewType.MigrateMyoFile, typeof(MigrateMyoFileContext) },
            { UIViewType.Account, typeof(AccountContext) },
            { UIViewType.AccountList, typeof(AccountListContext) },
            { UIViewType.AccountBudget, typeof(AccountBudgetContext) },
            { UIViewType.BalancesAccount, typeof(BalancesAccountContext) },
            { UIViewType.LinkedAccounts, typeof(LinkedAccountsContext) },
            { UIViewType.TransactionJournal, typeof(TransactionJournalContext) },
            { UIViewType.FindTransactions, typeof(FindTransactionsContext) },
            { UIViewType.Category, typeof(CategoryContext) },
            { UIViewType.CategoryList, typeof(CategoryListContext) },
            { UIViewType.CompanyDataAuditor, typeof(CompanyDataAuditorContext) },
            { UIViewType.CompanyInfo, typeof(CompanyInfoContext) },
            { UIViewType.CurrencyList, typeof(CurrencyListContext) },
            { UIViewType.TaxCode, typeof(TaxCodeContext) },
            { UIViewType.TaxCodeList, typeof(TaxCodeListContext) },
            { UIViewType.BASInformation, typeof(BASInformationContext) },
            { UIViewType.ESAAccounts, typeof(ESAAccountsContext) },
            { UIViewType.AgedTransactionsAnalysis, typeof(AgedTransactionsAnalysisContext) },
            { UIViewType.EnterGeneralAccountingEvents, typeof(RecordJournalContext) },
        };

        /// <summary>
        /// The context class for the view type, or null when none is mapped.
        /// </summary>
        public static Type GetContextType(UIViewType viewType)
        {
            return ContextTypes.TryGetValue(viewType, out var contextType) ? contextType : null;
        }
    }
}
