/*
 * Mirrors the purchase version for sales, exposing the sale entity, register type, whether a
 * discount is required and the discount given.
 */
using VALNEVIK.Huxley.UI.API.Base;

using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public interface IUISourceSaleObjectDiscountLine
    {
        IUIEntity SaleObject { get; }
        SaleRegisterType LineType { get; }
        bool DiscountRequired { get; }
        decimal DiscountGiven { get; }
    }
}
