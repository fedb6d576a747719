// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The names of the custom lists, custom fields and price levels, read and renamed together.
    /// </summary>
    public class CustomListFieldsAndNamesContainerService : StandInService, ICustomListFieldsAndNamesContainerService
    {
        public CustomListFieldsAndNamesContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ICustomListFieldsAndNamesContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new CustomListFieldsAndNamesContainer
            {
                CustomLists = Data.List<ICustomList>(SetType.CustomListItem).ToList(),
                CustomFields = Data.List<ICustomField>(SetType.CustomFieldItem).ToList(),
                PriceLevels = Data.List<IPriceLevel>(SetType.PriceLevelItem).ToList(),
            };
            return CompositeBuilder.Build<ICustomListFieldsAndNamesContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public bool ProcessContainer(ICustomListFieldsAndNamesContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Validate(container);
            if (warnings.Any())
            {
                return false;
            }
            ProcessContainer(container);
            return true;
        }

        /// <summary>
        /// Stores the names of the stored lists, fields and levels the container holds; a name the
        /// list and price level services refuse stops the save.
        /// </summary>
        public void ProcessContainer(ICustomListFieldsAndNamesContainer container)
        {
            StopOnError(Validate(container));
            Rename(SetType.CustomListItem, container.CustomLists);
            Rename(SetType.CustomFieldItem, container.CustomFields);
            Rename(SetType.PriceLevelItem, container.PriceLevels);
        }

        private List<IValidationResult> Validate(ICustomListFieldsAndNamesContainer container)
        {
            var lists = new CustomListService(CompanyFile);
            return (container.CustomLists ?? Enumerable.Empty<ICustomList>()).Cast<object>()
                .Concat(container.CustomFields ?? Enumerable.Empty<ICustomField>())
                .SelectMany(lists.Validate)
                .Concat((container.PriceLevels ?? Enumerable.Empty<IPriceLevel>()).SelectMany(new PriceLevelService(CompanyFile).Validate))
                .ToList();
        }

        private void Rename<T>(SetType setType, IEnumerable<T> records) where T : class, IBusinessObject
        {
            foreach (var record in records ?? Enumerable.Empty<T>())
            {
                var stored = Data.Get<T>(setType, record.Id);
                if (stored != null)
                {
                    Record.Set(stored, "Name", Record.Get<string>(record, "Name"));
                    Data.Save(setType, stored);
                }
            }
        }
    }
}
