// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stored custom list values by id.
    /// </summary>
    public class CustomListValueService : StoredRecordService<ICustomListValue>, ICustomListValueService, IIntCustomListValueService
    {
        public CustomListValueService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override SetType Set => SetType.CustomListValue;

        public IEnumerable<ICustomListValue> GetMultipleItemsById(IEnumerable<int> ids)
        {
            return ids.Select(GetItemById).Where(v => v != null).ToList();
        }
    }
}
