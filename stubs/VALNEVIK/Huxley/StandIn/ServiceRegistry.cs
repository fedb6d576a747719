// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.Accounting;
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
