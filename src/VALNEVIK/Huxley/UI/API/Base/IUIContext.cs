using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Decorators;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// What a screen and its wrappers see of the open company file: services, cached company
    /// records, lookups and feature switches.
    /// </summary>
    public interface IUIContext : IDisposable
    {
        event EventHandler<DecoratorFaultArgs> OnDecoratorFault;

        /// <summary>
        /// Raised before a fault is reported; a subscriber may cancel the report.
        /// </summary>
        event EventHandler<DecoratorFaultingArgs> OnDecoratorFaulting;

        IConnection Connection { get; }

        bool LoggedIntoCloud { get; }

        IHuxleyConfigurationSettings HuxleyConfigurationSettings { get; }

        IServiceBase CreateService(Type serviceType, bool forceApplicationFileService = false);

        IServiceBase CreateService(Type serviceType, IServiceContext serviceContext, bool forceApplicationFileService = false);

        TService CreateService<TService>(bool forceApplicationFileService = false) where TService : class, IServiceBase;

        TService CreateService<TService>(IServiceContext serviceContext, bool forceApplicationFileService = false) where TService : class, IServiceBase;

        IUICompanyFileLicence CompanyLicence { get; }

        IUIProductProfile ProductProfile { get; }

        /// <summary>
        /// The signed-in user.
        /// </summary>
        IUIUser CurrentUser { get; }

        /// <summary>
        /// True when company files are opened from a library on the network.
        /// </summary>
        bool InNetworkMode { get; }

        string GetAllUsersDocumentsPath(bool create);

        ComplianceRegion ComplianceRegion { get; }

        bool IsMfaSmsEnabled { get; }

        ICompanyFileStore SessionStore { get; }

        IUICompanyPreferences CompanyPreferences { get; }

        bool ProxyServiceRequired { get; }

        IUICompanySettings CompanySettings { get; }

        /// <summary>
        /// The company record of the open company file, or null without one.
        /// </summary>
        IUICompanyRecord Company { get; }

        IUIUserPreferences UserPreferences { get; }

        IAccountingProperties AccountingProperties { get; }

        IEnumerable<IUIDefaultAccount> DefaultAccounts { get; }

        bool IsOnlineFile { get; }

        bool IsMultiLocation { get; }

        UIViewType LinkedView { get; }

        IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules(Type uiObjectType);

        void SetObjectRules(Type uiObjectType, IEnumerable<IUIBusinessRuleDescriptor> uiRules);

        void ClearObjectRules(Type uiObjectType);

        bool TryGetLookupData<TLookupType>(out IEnumerable<TLookupType> lookupData) where TLookupType : class, ILookupKey;

        bool TryGetLookupObject<TLookupType>(int id, out TLookupType lookupObject) where TLookupType : class, ILookupKey;

        bool TryGetLookupObjectWithRefresh<TLookupType>(int id, out TLookupType lookupObject) where TLookupType : class, ILookupKey;

        bool TryGetReferenceObject<TIBusObjType>(int id, out TIBusObjType lookupObject) where TIBusObjType : class, IBusinessObject;

        bool TryGetReferenceObject<TIBusObjType, TServ>(int id, out TIBusObjType lookupObject)
            where TIBusObjType : class, IAggregateRoot
            where TServ : class, IBusinessObjectService<TIBusObjType>;

        IDictionary<int, T> GetCachedItemMap<T>() where T : class, IEntity;

        void RefreshCache(params SetType[] setTypes);

        bool FeatureIsEnabled(Features feature, bool allowNullCompanyFile = false);

        IApplicationConfig Config { get; }

        /// <summary>
        /// Drops the cached company record, settings and preferences so they are read again.
        /// </summary>
        void ResetCachedObjects();
    }
}
