// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stored custom lists and custom fields. Each needs a name; the screens check the names
    /// against each other.
    /// </summary>
    public class CustomListService : StandInValidatingService, IIntCustomListService, ICustomListService, ICustomFieldService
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

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var results = new List<IValidationResult>();
            ValidationFinding.RequireText(results, entity, "Name", entity is ICustomList list ? list.Name : ((ICustomField)entity).Name);
            return results;
        }
    }
}
