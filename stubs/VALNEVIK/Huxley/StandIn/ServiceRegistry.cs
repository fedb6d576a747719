// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.PayrollAU;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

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
