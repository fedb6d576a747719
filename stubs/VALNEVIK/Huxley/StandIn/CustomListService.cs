// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stored custom lists and custom fields. Their names break no business rule; the screens
    /// check them against each other.
    /// </summary>
    public class CustomListService : StandInService, IIntCustomListService, ICustomListService, ICustomFieldService, IValidator
    {
        public CustomListService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICustomList GetItemById(int id)
        {
            return Data.Get<ICustomList>(SetType.CustomListItem, id);
        }

        public IEnumerable<ICustomList> GetAllCustomLists()
        {
            return Data.List<ICustomList>(SetType.CustomListItem).ToList();
        }

        public IEnumerable<ICustomField> GetAllCustomFields()
        {
            return Data.List<ICustomField>(SetType.CustomFieldItem).ToList();
        }

        public IEnumerable<IValidationResult> Validate(object entity)
        {
            return Enumerable.Empty<IValidationResult>();
        }

        public IEnumerable<IValidationResult> Validate(object entity, IEnumerable<string> propertyNames)
        {
            return Enumerable.Empty<IValidationResult>();
        }

        public IEnumerable<IBusinessRuleDescriptor> GetValidationRules(Type entityType)
        {
            return Enumerable.Empty<IBusinessRuleDescriptor>();
        }
    }
}
