/*
 * Row from a payment method lookup list exposing Type, Description and Id. GetUIEntityFromLookup
 * loads the full UIPaymentMethod by that Id through the payment method service on its first call
 * and caches it.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UIPaymentMethodLookup : UIObject<IPaymentMethodLookup>, IDomainObjectLookup
    {
        private UIPaymentMethod domainObject;

        /// <summary>
        /// Selection flag stored only on this lookup row, separate from UIPaymentMethod.CheckState
        /// and from the business object.
        /// </summary>
        public bool CheckState { get; set; }

        public UIPaymentMethodLookup(IPaymentMethodLookup obj)
            : base(obj)
        {
        }

        #region Properties

        public PaymentType Type
        {
            get
            {
                return BusinessObject.Type;
            }
        }

        public string Description
        {
            get
            {
                return BusinessObject.Description;
            }
        }

        public int Id
        {
            get
            {
                return BusinessObject.Id;
            }
        }
        #endregion

        public override int? GetIdentity()
        {
            return Id;
        }

        public IUIEntity GetUIEntityFromLookup()
        {
            // Built once by Id and reused on later calls, so edits made on the returned entity are
            // seen by every caller of this row.
            return domainObject ?? (domainObject = BuildUIObject<IIntPaymentMethodService, IPaymentMethod, UIPaymentMethod>(BusinessObject.Id));
        }
    }
}
