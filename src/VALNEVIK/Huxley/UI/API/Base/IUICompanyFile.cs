/*
 * Declares an open company file as the screens use it. It covers sign-in, its licence, and the
 * company records held in memory, such as preferences, settings, default accounts and the
 * send-e-mail profile, along with lookup and reference data and a per-type store of business rule
 * descriptors. Each cached record has an Inject method that takes the underlying API entity, while
 * the getter returns a UI-facing interface. Lookup and reference sets are injected per SetType
 * with ObjectSetDetails and then read back by type and integer id through Try methods. Cache
 * refreshes, licence changes and closing are announced by events.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.MerchantConfig;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.OnlinePayments;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// An open company file as the screens see it: sign-in, licence, cached company records and
    /// lookups, and the contexts opened on it.
    /// </summary>
    public interface IUICompanyFile : IUIObject<IIntCompanyFile>
    {
        /// <summary>
        /// Carries CacheRefreshEventArgs for subscribers that must react when cached sets are
        /// refreshed.
        /// </summary>
        event EventHandler<CacheRefreshEventArgs> OnCacheRefreshEvent;

        event EventHandler LicenceChanged;

        event EventHandler Closed;

        IDataCache Cache { get; }

        Guid Id { get; }

        Guid CreationFileId { get; }

        IUIUser CurrentUser { get; }

        IUIApplication Application { get; }

        IUICompanyFileLicence Licence { get; }

        IConnection Connection { get; }

        string LibraryPath { get; }

        IUIProductProfile ProductProfile { get; }

        /// <summary>
        /// The company file's business rule policy.
        /// </summary>
        IBRVPolicy BRVPolicy { get; }

        ICulture Culture { get; }

        bool CanPerformAbnValidation { get; }

        Guid? LoginSessionId { get; }

        IUIOnlineRegistration OnlineRegistration { get; }

        CustomerPaymentSurchargingRegistrationStatus CustomerPaymentSurchargingRegistrationStatus { get; }

        /// <summary>
        /// Login has three forms: user name and password, a linked online username alone, or both
        /// to link the two.
        /// </summary>
        bool LoadCacheFile();

        bool Login(string userName, string password);

        bool Login(string mydotUsername);

        bool LoginAndLinkMydot(string userName, string password, string mydotUsername);

        void Logout();

        int ServerLocatorPort { get; }

        bool IsConnectionToLocalServer { get; }

        bool IsLocalFileAccess { get; }

        IUIContext GetNewContext(UIViewType viewType);

        IServiceBase CreateService(Type typeOfService);

        TService CreateService<TService>() where TService : class, IServiceBase;

        /// <summary>
        /// Rule descriptors are held per wrapper Type; Set replaces what Get returns for that type
        /// and Clear drops it.
        /// </summary>
        void ClearObjectRules(Type uiObjectType);

        IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules(Type uiObjectType);

        void SetObjectRules(Type uiObjectType, IEnumerable<IUIBusinessRuleDescriptor> uiRules);

        void RefreshLicence();

        ICompanyFileStore SessionStore { get; }

        bool ProxyServiceRequired { get; }

        bool IsOnlineFile { get; }

        IAccountingProperties AccountingProperties { get; }

        /// <summary>
        /// Takes the API entity, while AccountingProperties above exposes the same interface type
        /// unchanged.
        /// </summary>
        void InjectAccountingProperties(IAccountingProperties accountingProperties);

        IUIUserPreferences UserPreferences { get; }

        void InjectUserPreferences(IUserPreferences userPreferences);

        IUICompanyRecord Company { get; }

        void InjectCompany(ICompany company);

        IUICompanyPreferences Preferences { get; }

        void InjectCompanyPreferences(ICompanyPreferences companyPreferences);

        IUICompanySettings Settings { get; }

        void InjectCompanySettings(ICompanySettings companySettings);

        IEnumerable<IUIDefaultAccount> DefaultAccounts { get; }

        void InjectDefaultAccounts(IEnumerable<IDefaultAccountSetting> defaultAccounts);

        /// <summary>
        /// Lookup data is stored under a SetType together with ObjectSetDetails describing the set.
        /// </summary>
        void InjectLookupData(SetType setType, IEnumerable<ILookupKey> lookupData, ObjectSetDetails setDetails);

        /// <summary>
        /// The bool result reports whether data of that lookup type is present; the out value is
        /// only meaningful when it is true.
        /// </summary>
        bool TryGetLookupData<TLookupData>(out IEnumerable<TLookupData> lookupData) where TLookupData : class, ILookupKey;

        /// <summary>
        /// Finds one lookup record by integer id within the set for TLookupType.
        /// </summary>
        bool TryGetLookupObject<TLookupType>(int id, out TLookupType lookupObject) where TLookupType : class, ILookupKey;

        /// <summary>
        /// Reference data holds full business objects, as opposed to the ILookupKey rows of lookup
        /// data.
        /// </summary>
        void InjectReferenceData(SetType setType, IEnumerable<IBusinessObject> referenceData, ObjectSetDetails setDetails);

        bool TryGetReferenceObject<TReferenceType>(int id, out TReferenceType referenceObject) where TReferenceType : class, IBusinessObject;

        /// <summary>
        /// Returns cached entities of type T keyed by their integer id.
        /// </summary>
        IDictionary<int, T> GetCachedItemMap<T>() where T : class, IEntity;

        void SetCacheResetAction(Action action);

        void ResetCachePollCycle();

        IEnumerable<IObjectSetVersion> GetCacheState();

        void ClearCache(SetType setType);

        void SaveCacheToStorage();

        /// <summary>
        /// A refresh can name SetType values directly or be driven by a lookup type.
        /// </summary>
        void RefreshCache(SetType[] setTypes);

        void RefreshCache<TLookupType>() where TLookupType : class, ILookupKey;

        CancellationTokenSource CancellationTokenSource { get; }

        bool IsReadOnly { get; }

        IUICompanySendEmailProfile CompanySendEmailProfile { get; }

        void InjectCompanySendEmailProfile(ICompanySendEmailProfile companySendEmailProfile);

        IInvoiceControls InvoiceControls { get; }
    }
}
