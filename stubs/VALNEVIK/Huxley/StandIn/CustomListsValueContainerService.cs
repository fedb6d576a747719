// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The custom lists with the values stored for them.
    /// </summary>
    public class CustomListsValueContainerService : StandInService, ICustomListsValueContainerService
    {
        public CustomListsValueContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ICustomListsValueContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new CustomListsValueContainer
            {
                CustomLists = Data.List<ICustomList>(SetType.CustomListItem).ToList(),
                CustomListValues = Data.List<ICustomListValue>(SetType.CustomListValue).OrderBy(v => v.Value).ToList(),
            };
            return CompositeBuilder.Build<ICustomListsValueContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
