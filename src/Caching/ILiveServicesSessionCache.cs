using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.UI.Model.Caching
{
    /// <summary>
    /// Superannuation products and electronic service addresses fetched once per company file
    /// session.
    /// </summary>
    public interface ILiveServicesSessionCache
    {
        IEnumerable<ISuperannuationProduct> SuperannuationProducts { get; set; }

        bool IsSuperannuationProductsLoaded { get; }

        IEnumerable<IElectronicServiceAddress> ElectronicServiceAddresses { get; set; }
    }
}
