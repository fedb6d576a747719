// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;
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
                { typeof(IBankFeedsRuleContainerService), f => new BankFeedsRuleContainerService(f) },
                { typeof(IBankFeedsRuleListContainerService), f => new BankFeedsRuleListContainerService(f) },
                { typeof(IManageBankFeedsContainerService), f => new ManageBankFeedsContainerService(f) },
                { typeof(IBankFeedsMatchTransactionContainerService), f => new BankFeedsMatchTransactionContainerService(f) },
            };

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
