// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stored shipping methods by id.
    /// </summary>
    public class ShippingMethodService : StoredRecordService<IShippingMethod>, IIntShippingMethodService
    {
        public ShippingMethodService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override SetType Set => SetType.ShippingMethod;
    }
}
