/*
 * Declares what a purchase line offers as a discount source: the underlying purchase entity, its
 * register type, whether a discount is required and the discount taken.
 */
using VALNEVIK.Huxley.UI.API.Base;

using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public interface IUISourcePurchaseObjectDiscountLine
    {
        IUIEntity PurchaseObject { get; }
        PurchaseRegisterType LineType { get; }
        bool DiscountRequired { get; }
        decimal DiscountTaken { get; }
    }
}
