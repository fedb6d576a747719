// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// What customers owe on open sales and what is owed to suppliers on open purchases.
    /// </summary>
    public interface ISalesAndPurchasesInfoContainer : IObjectContainer
    {
        decimal SalesBalanceDue { get; }
        decimal PurchasesBalanceDue { get; }
    }
}
