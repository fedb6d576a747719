/*
 * Declares a purchase entry that lists its lines and a separate freight line, exposes supplier
 * buying details and flags whether it is being cloned.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIEnterPurchases
    {
        IList<IUIEnterPurchasesLineBase> GetLines();

        IUIEnterPurchasesLineBase GetFreightLine();

        ISupplierBuyingDetailsLookup SupplierBuyingDetails { get; }

        bool IsCloning { get; set; }
    }
}
