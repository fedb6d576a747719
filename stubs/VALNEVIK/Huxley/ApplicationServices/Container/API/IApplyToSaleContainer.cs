// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// A customer's credit being applied to the customer's open invoices.
    /// </summary>
    public interface IApplyToSaleContainer : IObjectContainer
    {
        ISettleSaleReturnEvent SettleSaleReturnEvent { get; }
    }
}
