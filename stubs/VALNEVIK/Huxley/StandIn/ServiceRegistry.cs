// Business-layer stand-in.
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
                { typeof(ICardService), f => new CardService(f) },
                { typeof(IIntCardService), f => new CardService(f) },
                { typeof(ICardContainerService), f => new CardContainerService(f) },
                { typeof(ICommentContainerService), f => new CommentContainerService(f) },
                { typeof(IReferralSourceContainerService), f => new ReferralSourceContainerService(f) },
                { typeof(IShippingMethodContainerService), f => new ShippingMethodContainerService(f) },
                { typeof(IPaymentMethodContainerService), f => new PaymentMethodContainerService(f) },
                { typeof(IContactLogContainerService), f => new ContactLogContainerService(f) },
                { typeof(IContactLogListContainerService), f => new ContactLogListContainerService(f) },
                { typeof(IIntCustomListService), f => new CustomListService(f) },
                { typeof(IIntPriceLevelService), f => new PriceLevelService(f) },
                { typeof(ICustomListFieldsAndNamesContainerService), f => new CustomListFieldsAndNamesContainerService(f) },
                { typeof(ICustomListsValueContainerService), f => new CustomListsValueContainerService(f) },
                { typeof(IIdentifierContainerService), f => new IdentifierContainerService(f) },
                { typeof(ICardListContainerService), f => new CardListContainerService(f) },
                { typeof(ICombinedCardsContainerService), f => new CombinedCardsContainerService(f) },
                { typeof(ICreatePersonalisedLettersAdvancedSearchContainerService), f => new CreatePersonalisedLettersAdvancedSearchContainerService(f) },
                { typeof(IBalancesCustomerContainerService), f => new BalancesCustomerContainerService(f) },
                { typeof(IBalancesSupplierContainerService), f => new BalancesSupplierContainerService(f) },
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
