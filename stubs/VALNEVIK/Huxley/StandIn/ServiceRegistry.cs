// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.PayrollAU;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Banking;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.EventTemplates;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;
using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.OrderQuote;
using VALNEVIK.Huxley.API.Services.OrderPurchase;
using VALNEVIK.Huxley.API.Services.TimeBilling;
using VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Which stand-in service answers for which service interface of a company file.
    /// </summary>
    public static class ServiceRegistry
    {
        private static readonly Dictionary<Type, Func<StandInCompanyFile, IServiceBase>> Factories =
            new Dictionary<Type, Func<StandInCompanyFile, IServiceBase>>
            {
                { typeof(ICompanyService), f => new CompanyService(f) },
                { typeof(ICompanyPreferencesService), f => new CompanyPreferencesService(f) },
                { typeof(ICompanySettingsService), f => new CompanySettingsService(f) },
                { typeof(IUserPreferencesService), f => new UserPreferencesService(f) },
                { typeof(IAccountingPropertiesService), f => new AccountingPropertiesService(f) },
                { typeof(IDefaultAccountSettingsService), f => new DefaultAccountSettingsService(f) },
                { typeof(ICompanySendEmailProfileService), f => new CompanySendEmailProfileService(f) },
                { typeof(ICompanyPropertyService), f => new CompanyPropertyService(f) },
                { typeof(IAccountService), f => new AccountService(f) },
                { typeof(IPresentationLocationService), f => new PresentationLocationService(f) },
                { typeof(IPostLoginContainerService), f => new PostLoginContainerService(f) },
                { typeof(ICacheRefreshService), f => new CacheRefreshService(f) },
                { typeof(IBankFeedsRuleContainerService), f => new BankFeedsRuleContainerService(f) },
                { typeof(IBankFeedsRuleListContainerService), f => new BankFeedsRuleListContainerService(f) },
                { typeof(IManageBankFeedsContainerService), f => new ManageBankFeedsContainerService(f) },
                { typeof(IBankFeedsMatchTransactionContainerService), f => new BankFeedsMatchTransactionContainerService(f) },
                { typeof(ISpendMoneyContainerService), f => new SpendMoneyContainerService(f) },
                { typeof(ICashPaymentService), f => new CashPaymentService(f) },
                { typeof(IPurchaseContainerService), f => new PurchaseContainerService(f) },
                { typeof(IPurchaseEventService), f => new PurchaseEventService(f) },
                { typeof(IIntPurchaseEventService), f => new PurchaseEventService(f) },
                { typeof(IPurchaseEventServiceLocalTax), f => new PurchaseEventService(f) },
                { typeof(IPurchaseOrderService), f => new PurchaseOrderService(f) },
                { typeof(IIntPurchaseOrderService), f => new PurchaseOrderService(f) },
                { typeof(IPurchaseOrderServiceLocalTax), f => new PurchaseOrderService(f) },
                { typeof(IPurchaseQuoteService), f => new PurchaseQuoteService(f) },
                { typeof(IIntPurchaseQuoteService), f => new PurchaseQuoteService(f) },
                { typeof(IPurchaseQuoteServiceLocalTax), f => new PurchaseQuoteService(f) },
                { typeof(IPurchaseRegisterContainerService), f => new PurchaseRegisterContainerService(f) },
                { typeof(IReceiveItemEventService), f => new ReceiveItemEventService(f) },
                { typeof(IPayBillContainerService), f => new PayBillContainerService(f) },
                { typeof(IApplyToPurchaseContainerService), f => new ApplyToPurchaseContainerService(f) },
                { typeof(IHistoricalPurchaseContainerService), f => new HistoricalPurchaseContainerService(f) },
                { typeof(ILinkExistingBillContainerService), f => new LinkExistingBillContainerService(f) },
                { typeof(IPrintPurchasesContainerService), f => new PrintPurchasesContainerService(f) },
                { typeof(IESASalesContainerService), f => new ESASalesContainerService(f) },
                { typeof(IPresentationPurchasesService), f => new PurchasesPresentationService(f) },
                { typeof(IPayBillEventService), f => new PurchasesPresentationService(f) },
                { typeof(ISettlePurchaseReturnEventService), f => new PurchasesPresentationService(f) },
                { typeof(IPresentationPrintEmailService), f => new PurchasesPresentationService(f) },
                { typeof(ISaleContainerService), f => new SaleContainerService(f) },
                { typeof(ISaleEventService), f => new SaleEventService(f) },
                { typeof(IIntSaleEventService), f => new SaleEventService(f) },
                { typeof(ISaleEventServiceLocalTax), f => new SaleEventService(f) },
                { typeof(ISaleOrderService), f => new SaleOrderService(f) },
                { typeof(IIntSaleOrderService), f => new SaleOrderService(f) },
                { typeof(ISaleOrderServiceLocalTax), f => new SaleOrderService(f) },
                { typeof(ISaleQuoteService), f => new SaleQuoteService(f) },
                { typeof(IIntSaleQuoteService), f => new SaleQuoteService(f) },
                { typeof(ISaleQuoteServiceLocalTax), f => new SaleQuoteService(f) },
                { typeof(ICashPaymentServiceLocalTax), f => new CashPaymentService(f) },
                { typeof(IIntCashPaymentEventService), f => new CashPaymentService(f) },
                { typeof(IReceiveMoneyContainerService), f => new ReceiveMoneyContainerService(f) },
                { typeof(ICashReceiptService), f => new CashReceiptService(f) },
                { typeof(ICashReceiptServiceLocalTax), f => new CashReceiptService(f) },
                { typeof(IIntCashReceiptEventService), f => new CashReceiptService(f) },
                { typeof(IReconcileAccountsContainerService), f => new ReconcileAccountsContainerService(f) },
                { typeof(IBankRegisterContainerService), f => new BankRegisterContainerService(f) },
                { typeof(IPrepareElectronicPaymentsContainerService), f => new PrepareElectronicPaymentsContainerService(f) },
                { typeof(IPaymentsService), f => new PaymentsService(f) },
                { typeof(IBankDepositAdjustmentsContainerService), f => new BankDepositAdjustmentsContainerService(f) },
                { typeof(IBankDepositAdjustmentsService), f => new BankDepositAdjustmentsContainerService(f) },
                { typeof(IPrepareBankDepositContainerService), f => new PrepareBankDepositContainerService(f) },
                { typeof(IPrintingChequesContainerService), f => new PrintingChequesContainerService(f) },
                { typeof(ILinkExistingPaymentContainerService), f => new LinkExistingPaymentContainerService(f) },
                { typeof(IBankFeedsFindTransactionContainerService), f => new BankFeedsFindTransactionContainerService(f) },
                { typeof(ITransferMoneyEventContainerService), f => new TransferMoneyEventContainerService(f) },
                { typeof(ITransferMoneyTemplateContainerService), f => new TransferMoneyTemplateContainerService(f) },
                { typeof(IIntWagesPayrollCategoryService), f => new PayrollCategoryService(f) },
                { typeof(IWagesPayrollCategoryService), f => new PayrollCategoryService(f) },
                { typeof(IIntWagesGroupPayrollCategoryService), f => new PayrollCategoryService(f) },
                { typeof(IIntHourlyGroupPayrollCategoryService), f => new PayrollCategoryService(f) },
                { typeof(IIntDeductionPayrollCategoryService), f => new PayrollCategoryService(f) },
                { typeof(IIntExpensePayrollCategoryService), f => new PayrollCategoryService(f) },
                { typeof(IEntitlementPayrollCategoryService), f => new PayrollCategoryService(f) },
                { typeof(IIntEntitlementPayrollCategoryService), f => new PayrollCategoryService(f) },
                { typeof(IIntTaxPayrollCategoryService), f => new PayrollCategoryService(f) },
                { typeof(IIntSuperannuationExpensePayrollCategoryService), f => new PayrollCategoryService(f) },
                { typeof(IIntSuperannuationDeductionBeforeTaxPayrollCategoryService), f => new PayrollCategoryService(f) },
                { typeof(IIntSuperannuationDeductionAfterTaxPayrollCategoryService), f => new PayrollCategoryService(f) },
                { typeof(ISuperannuationDeductionAfterTaxPayrollCategoryService), f => new PayrollCategoryService(f) },
                { typeof(IDeductionPayrollCategoryContainerService), f => new DeductionPayrollCategoryContainerService(f) },
                { typeof(IEntitlementPayrollCategoryContainerService), f => new EntitlementPayrollCategoryContainerService(f) },
                { typeof(IExpensePayrollCategoryContainerService), f => new ExpensePayrollCategoryContainerService(f) },
                { typeof(ISuperannuationPayrollCategoryContainerService), f => new SuperannuationPayrollCategoryContainerService(f) },
                { typeof(IIntEmployeePayrollDetailsService), f => new EmployeePayrollDetailsService(f) },
                { typeof(IEmployeePayrollDetailsService), f => new EmployeePayrollDetailsService(f) },
                { typeof(IEmployeePayrollCategoryRegistersService), f => new EmployeePayrollDetailsService(f) },
                { typeof(IPayrollSettingsService), f => new PayrollSettingsService(f) },
                { typeof(ITaxTableService), f => new PayrollSettingsService(f) },
                { typeof(ICloseAPayrollYearContainerService), f => new CloseAPayrollYearContainerService(f) },
                { typeof(IIntEmploymentClassificationService), f => new EmploymentClassificationService(f) },
                { typeof(IEmploymentClassificationListContainerService), f => new EmploymentClassificationService(f) },
                { typeof(IIntSuperannuationFundService), f => new SuperannuationFundService(f) },
                { typeof(ISuperannuationFundService), f => new SuperannuationFundService(f) },
                { typeof(ISuperannuationFundListContainerService), f => new SuperannuationFundService(f) },
                { typeof(ISuperannuationFundContainerService), f => new SuperannuationFundContainerService(f) },
                { typeof(IIntStatePayrollTaxService), f => new StatePayrollTaxService(f) },
                { typeof(IStatePayrollTaxService), f => new StatePayrollTaxService(f) },
                { typeof(IStatePayrollTaxContainerService), f => new StatePayrollTaxService(f) },
                { typeof(ISingleTouchPayrollContainerService), f => new SingleTouchPayrollService(f) },
                { typeof(IProcessEmployeePaymentsContainerService), f => new SingleTouchPayrollService(f) },
                { typeof(IESAPayrollContainerService), f => new ESAPayrollContainerService(f) },
                { typeof(IReviewReportableTransactionsContainerService), f => new ReviewReportableTransactionsContainerService(f) },
                { typeof(ILinkSuperannuationCategoriesContainerService), f => new LinkSuperannuationCategoriesContainerService(f) },
                { typeof(IAccountContainerService), f => new AccountContainerService(f) },
                { typeof(IAccountListContainerService), f => new AccountListContainerService(f) },
                { typeof(IBalancesAccountContainerService), f => new BalancesAccountContainerService(f) },
                { typeof(ITaxCodeContainerService), f => new TaxCodeContainerService(f) },
                { typeof(ITaxCodeListContainerService), f => new TaxCodeListContainerService(f) },
                { typeof(ICategoryContainerService), f => new CategoryContainerService(f) },
                { typeof(ICategoryListContainerService), f => new CategoryListContainerService(f) },
                { typeof(ICurrencyListContainerService), f => new CurrencyListContainerService(f) },
                { typeof(IRecordJournalContainerService), f => new RecordJournalContainerService(f) },
                { typeof(IGeneralAccountingService), f => new GeneralAccountingService(f) },
                { typeof(IGeneralAccountingServiceLocalTax), f => new GeneralAccountingService(f) },
                { typeof(IGeneralAccountingServiceDistributeRemainder), f => new GeneralAccountingService(f) },
                { typeof(ITransactionJournalContainerService), f => new TransactionJournalContainerService(f) },
                { typeof(IFindTransactionsContainerService), f => new FindTransactionsContainerService(f) },
                { typeof(ILinkedAccountsContainerService), f => new LinkedAccountsContainerService(f) },
                { typeof(IBASInformationContainerService), f => new BASInformationContainerService(f) },
                { typeof(IESAAccountsContainerService), f => new ESAAccountsContainerService(f) },
                { typeof(IAgedTransactionsAnalysisContainerService), f => new AgedTransactionsAnalysisContainerService(f) },
                { typeof(IAccountBudgetContainerService), f => new AccountBudgetContainerService(f) },
                { typeof(ICardService), f => new CardService(f) },
                { typeof(IIntCardService), f => new CardService(f) },
                { typeof(ICardContainerService), f => new CardContainerService(f) },
                { typeof(ICommentContainerService), f => new CommentContainerService(f) },
                { typeof(IReferralSourceContainerService), f => new ReferralSourceContainerService(f) },
                { typeof(IShippingMethodContainerService), f => new ShippingMethodContainerService(f) },
                { typeof(ISalesNumberingContainerService), f => new SalesNumberingContainerService(f) },
                { typeof(ISalesRegisterContainerService), f => new SalesRegisterContainerService(f) },
                { typeof(IReceivePaymentContainerService), f => new ReceivePaymentContainerService(f) },
                { typeof(IReceivePaymentEventService), f => new ReceivePaymentContainerService(f) },
                { typeof(IPresentationSalesService), f => new SalesPresentationService(f) },
                { typeof(IApplyToSaleContainerService), f => new ApplyToSaleContainerService(f) },
                { typeof(ISettleSaleReturnEventService), f => new ApplyToSaleContainerService(f) },
                { typeof(ITaxServiceLocal), f => new TaxService(f) },
                { typeof(ITaxService), f => new TaxService(f) },
                { typeof(ITaxCodeService), f => new TaxService(f) },
                { typeof(IHistoricalSaleContainerService), f => new HistoricalSaleContainerService(f) },
                { typeof(ISalesAndPurchasesInfoContainerService), f => new SalesAndPurchasesInfoContainerService(f) },
                { typeof(IPaymentMethodContainerService), f => new PaymentMethodContainerService(f) },
                { typeof(IContactLogContainerService), f => new ContactLogContainerService(f) },
                { typeof(IContactLogListContainerService), f => new ContactLogListContainerService(f) },
                { typeof(IIntCustomListService), f => new CustomListService(f) },
                { typeof(ICustomListFieldsAndNamesContainerService), f => new CustomListFieldsAndNamesContainerService(f) },
                { typeof(ICustomListsValueContainerService), f => new CustomListsValueContainerService(f) },
                { typeof(IIdentifierContainerService), f => new IdentifierContainerService(f) },
                { typeof(ICardListContainerService), f => new CardListContainerService(f) },
                { typeof(ICombinedCardsContainerService), f => new CombinedCardsContainerService(f) },
                { typeof(ICreatePersonalisedLettersAdvancedSearchContainerService), f => new CreatePersonalisedLettersAdvancedSearchContainerService(f) },
                { typeof(IBalancesCustomerContainerService), f => new BalancesCustomerContainerService(f) },
                { typeof(IBalancesSupplierContainerService), f => new BalancesSupplierContainerService(f) },
                { typeof(IPresentationCardFileService), f => new PresentationCardFileService(f) },
                { typeof(IIntCommentService), f => new CommentService(f) },
                { typeof(IIntReferralSourceService), f => new ReferralSourceService(f) },
                { typeof(IIntShippingMethodService), f => new ShippingMethodService(f) },
                { typeof(IPaymentMethodService), f => new PaymentMethodService(f) },
                { typeof(IIntPaymentMethodService), f => new PaymentMethodService(f) },
                { typeof(IItemService), f => new ItemService(f) },
                { typeof(IIntItemService), f => new ItemService(f) },
                { typeof(IItemServiceLocal), f => new ItemService(f) },
                { typeof(ILocationService), f => new LocationService(f) },
                { typeof(IPriceLevelService), f => new PriceLevelService(f) },
                { typeof(IIntPriceLevelService), f => new PriceLevelService(f) },
                { typeof(IPresentationLookupService), f => new PresentationLookupService(f) },
                { typeof(IPresentationInventoryService), f => new PresentationInventoryService(f) },
                { typeof(IInventoryAdjustmentEventService), f => new InventoryAdjustmentEventService(f) },
                { typeof(IBuildItemEventService), f => new BuildItemEventService(f) },
                { typeof(IItemContainerService), f => new ItemContainerService(f) },
                { typeof(IItemListContainerService), f => new ItemListContainerService(f) },
                { typeof(IItemRegisterContainerService), f => new ItemRegisterContainerService(f) },
                { typeof(IAdjustInventoryContainerService), f => new AdjustInventoryContainerService(f) },
                { typeof(ICountInventoryContainerService), f => new CountInventoryContainerService(f) },
                { typeof(IAutoBuildItemContainerService), f => new AutoBuildItemContainerService(f) },
                { typeof(IBuildItemsContainerService), f => new BuildItemsContainerService(f) },
                { typeof(ISetItemPricesListContainerService), f => new SetItemPricesListContainerService(f) },
                { typeof(IJobService), f => new JobService(f) },
                { typeof(IJobDetailContainerService), f => new JobDetailContainerService(f) },
                { typeof(IJobListContainerService), f => new JobListContainerService(f) },
                { typeof(IJobBalancesContainerService), f => new JobBalancesContainerService(f) },
                { typeof(IBalancesJobContainerService), f => new BalancesJobContainerService(f) },
                { typeof(IJobReimburseContainerService), f => new JobReimburseContainerService(f) },
                { typeof(IActivityService), f => new ActivityService(f) },
                { typeof(IIntActivityService), f => new ActivityService(f) },
                { typeof(IActivitySlipService), f => new ActivitySlipService(f) },
                { typeof(ITimeBillingTaskRegistersService), f => new TimeBillingTaskRegistersService(f) },
                { typeof(IIntTimeBillingTaskRegistersService), f => new TimeBillingTaskRegistersService(f) },
                { typeof(IActivityDetailContainerService), f => new ActivityDetailContainerService(f) },
                { typeof(IActivityListContainerService), f => new ActivityListContainerService(f) },
                { typeof(IActivityLogContainerService), f => new ActivityLogContainerService(f) },
                { typeof(IActivitySlipContainerService), f => new ActivitySlipContainerService(f) },
                { typeof(IMultipleActivitySlipContainerService), f => new MultipleActivitySlipContainerService(f) },
                { typeof(ITimesheetEntryContainerService), f => new TimesheetEntryContainerService(f) },
                { typeof(ITimeBillingInvoiceContainerService), f => new TimeBillingInvoiceContainerService(f) },
                { typeof(IRoleService), f => new RoleService(f) },
                { typeof(IPreferencesContainerService), f => new PreferencesContainerService(f) },
                { typeof(ICompanySendEmailProfileContainerService), f => new CompanySendEmailProfileContainerService(f) },
                { typeof(ICreateCopyContainerService), f => new CreateCopyContainerService(f) },
                { typeof(API.ApplicationServices.Container.IInTrayContainerService), f => new InTrayContainerService(f) },
                { typeof(API.ApplicationServices.Container.IAttachmentContainerService), f => new AttachmentContainerService(f) },
                { typeof(IToDoListContainerService), f => new ToDoListContainerService(f) },
                { typeof(IRecurringTransactionScheduleContainerService), f => new RecurringTransactionScheduleContainerService(f) },
                { typeof(IRecurringTransactionsContainerService), f => new RecurringTransactionsContainerService(f) },
                { typeof(IPeriodicScheduleService), f => new PeriodicScheduleService(f) },
                { typeof(ISubPeriodicScheduleService), f => new SubPeriodicScheduleService(f) },
                { typeof(ICreateFromTemplateActionService), f => new CreateFromTemplateActionService(f) },
                { typeof(IGeneralAccountingEventTemplateService), f => new GeneralAccountingEventTemplateService(f) },
                { typeof(ICashPaymentEventTemplateService), f => new CashPaymentEventTemplateService(f) },
                { typeof(ICashReceiptEventTemplateService), f => new CashReceiptEventTemplateService(f) },
                { typeof(IPurchaseEventTemplateService), f => new PurchaseEventTemplateService(f) },
                { typeof(ISaleEventTemplateService), f => new SaleEventTemplateService(f) },
                { typeof(ISaleQuoteTemplateService), f => new SaleQuoteTemplateService(f) },
                { typeof(ITransferMoneyTemplateService), f => new TransferMoneyTemplateService(f) },
                { typeof(ISaleOrderTemplateService), f => new SaleOrderTemplateService(f) },
                { typeof(IPurchaseOrderTemplateService), f => new PurchaseOrderTemplateService(f) },
                { typeof(IPurchaseQuoteTemplateService), f => new PurchaseQuoteTemplateService(f) },
                { typeof(ICreateCashPaymentEventFromTemplateActionService), f => new CreateCashPaymentEventFromTemplateActionService(f) },
                { typeof(IPromptUserToCreateCashPaymentEventFromTemplateActionService), f => new PromptUserToCreateCashPaymentEventFromTemplateActionService(f) },
                { typeof(ICreateCashReceiptEventFromTemplateActionService), f => new CreateCashReceiptEventFromTemplateActionService(f) },
                { typeof(IPromptUserToCreateCashReceiptEventFromTemplateActionService), f => new PromptUserToCreateCashReceiptEventFromTemplateActionService(f) },
                { typeof(ICreateGeneralAccountingEventFromTemplateActionService), f => new CreateGeneralAccountingEventFromTemplateActionService(f) },
                { typeof(IPromptUserToCreateGeneralAccountingEventFromTemplateActionService), f => new PromptUserToCreateGeneralAccountingEventFromTemplateActionService(f) },
                { typeof(ICreatePurchaseEventFromTemplateActionService), f => new CreatePurchaseEventFromTemplateActionService(f) },
                { typeof(IPromptUserToCreatePurchaseEventFromTemplateActionService), f => new PromptUserToCreatePurchaseEventFromTemplateActionService(f) },
                { typeof(ICreatePurchaseOrderFromTemplateActionService), f => new CreatePurchaseOrderFromTemplateActionService(f) },
                { typeof(IPromptUserToCreatePurchaseOrderFromTemplateActionService), f => new PromptUserToCreatePurchaseOrderFromTemplateActionService(f) },
                { typeof(ICreatePurchaseQuoteFromTemplateActionService), f => new CreatePurchaseQuoteFromTemplateActionService(f) },
                { typeof(IPromptUserToCreatePurchaseQuoteFromTemplateActionService), f => new PromptUserToCreatePurchaseQuoteFromTemplateActionService(f) },
                { typeof(ICreateSaleEventFromTemplateActionService), f => new CreateSaleEventFromTemplateActionService(f) },
                { typeof(IPromptUserToCreateSaleEventFromTemplateActionService), f => new PromptUserToCreateSaleEventFromTemplateActionService(f) },
                { typeof(ICreateSaleOrderFromTemplateActionService), f => new CreateSaleOrderFromTemplateActionService(f) },
                { typeof(IPromptUserToCreateSaleOrderFromTemplateActionService), f => new PromptUserToCreateSaleOrderFromTemplateActionService(f) },
                { typeof(ICreateSaleQuoteFromTemplateActionService), f => new CreateSaleQuoteFromTemplateActionService(f) },
                { typeof(IPromptUserToCreateSaleQuoteFromTemplateActionService), f => new PromptUserToCreateSaleQuoteFromTemplateActionService(f) },
                { typeof(ICreateTransferMoneyFromTemplateActionService), f => new CreateTransferMoneyFromTemplateActionService(f) },
                { typeof(IPromptUserToCreateTransferMoneyFromTemplateActionService), f => new PromptUserToCreateTransferMoneyFromTemplateActionService(f) },
                { typeof(ICalendarDayService), f => new CalendarDayService(f) },
                { typeof(ICalendarEventService), f => new CalendarEventService(f) },
                { typeof(API.ApplicationServices.Container.IPdfViewerContainerService), f => new PdfViewerContainerService(f) },
                { typeof(IProcessPayrollContainerService), f => new ProcessPayrollContainerService(f) },
                { typeof(IPayEmployeeContainerService), f => new PayEmployeeContainerService(f) },
                { typeof(IPayEmployeeTemplateContainerService), f => new PayEmployeeTemplateContainerService(f) },
                { typeof(IPrintPaySlipsAdvancedFiltersContainerService), f => new PrintPaySlipsAdvancedFiltersContainerService(f) },
                { typeof(IPrintSuperannuationChoiceFormContainerService), f => new PrintSuperannuationChoiceFormContainerService(f) },
                { typeof(IPrintAdvicesEmailContainerService), f => new PrintAdvicesEmailContainerService(f) },
                { typeof(ISentEmailLogContainerService), f => new SentEmailLogContainerService(f) },
                { typeof(IManagePaymentsContainerService), f => new ManagePaymentsContainerService(f) },
                { typeof(IPayLiabilitiesContainerService), f => new PayLiabilitiesContainerService(f) },
                { typeof(IPaySuperannuationContainerService), f => new PaySuperannuationContainerService(f) },
                { typeof(IPayRunContainerService), f => new PayRunContainerService(f) },
                { typeof(IPayRunTemplateContainerService), f => new PayRunContainerService(f) },
            };

        private static readonly Dictionary<Type, Func<StandInApplication, IServiceBase>> ApplicationFactories =
            new Dictionary<Type, Func<StandInApplication, IServiceBase>>
            {
                { typeof(ISyncLinkCreationService), a => new SyncLinkCreationService() },
                { typeof(INewCompanyFileServiceHelper), a => new NewCompanyFileServiceHelper() },
            };

        /// <summary>
        /// A service that needs no company file, or null when the stand-in has none for the type.
        /// </summary>
        public static IServiceBase Create(Type serviceType, StandInApplication application)
        {
            if (serviceType == null)
            {
                return null;
            }
            return ApplicationFactories.TryGetValue(serviceType, out var factory) ? factory(application) : null;
        }

        /// <summary>
        /// The service for the company file, or null when the stand-in has none for the type.
        /// </summary>
        public static IServiceBase Create(Type serviceType, StandInCompanyFile companyFile)
        {
            if (serviceType == null || companyFile == null)
            {
                return null;
            }
            return Factories.TryGetValue(serviceType, out var factory) ? factory(companyFile) : null;
        }
    }
}
