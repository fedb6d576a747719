/*
 * Read-only UI wrapper over a shipping method summary, exposing only its Id and Description as
 * read from the underlying IShippingMethodSummary on each access.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UIShippingMethodSummary : UIObject<IShippingMethodSummary>
    {
        public UIShippingMethodSummary(IShippingMethodSummary summary)
            : base(summary)
        {
        }

        public int Id
        {
            get
            {
                return BusinessObject.Id;
            }
        }

        public string Description
        {
            get
            {
                return BusinessObject.Description;
            }
        }
    }
}
