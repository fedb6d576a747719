// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stock locations of the company file.
    /// </summary>
    public class LocationService : StandInService, ILocationService
    {
        public LocationService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ILocation GetItemById(int id)
        {
            return Data.Get<ILocation>(SetType.Location, id);
        }

        public int? GetDefaultLocationId()
        {
            return InventoryLedger.PrimaryLocationId(Data);
        }
    }
}
