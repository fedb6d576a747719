// Business-layer stand-in.
using System.Linq;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Stock locations of the company file.
    /// </summary>
    public class PresentationLocationService : StandInService, IPresentationLocationService
    {
        public PresentationLocationService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public bool IsMultiLocation()
        {
            return Data.List<object>(SetType.Location).Count() > 1;
        }
    }
}
