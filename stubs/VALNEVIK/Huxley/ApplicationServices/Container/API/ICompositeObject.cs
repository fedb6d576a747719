// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// What a container service hands back on a load: the container, and the cache sections
    /// (company records, lookups, reference data) that came with it.
    /// </summary>
    public interface ICompositeObject<TContainerType> where TContainerType : class, IObjectContainer
    {
        TContainerType ObjectContainer { get; }

        IUserPreferences UserPreferences { get; }

        ICompany Company { get; }

        ICompanySettings CompanySettings { get; }

        ICompanyPreferences CompanyPreferences { get; }

        IAccountingProperties AccountingProperties { get; }

        IEnumerable<IDefaultAccountSetting> DefaultAccounts { get; }

        IDictionary<SetType, IEnumerable<ILookupKey>> LookupData { get; }

        IDictionary<SetType, ObjectSetDetails> SetDetailsMap { get; }

        IDictionary<SetType, IEnumerable<IBusinessObject>> ReferenceData { get; }

        IDictionary<string, string> SerializedData { get; }
    }
}
