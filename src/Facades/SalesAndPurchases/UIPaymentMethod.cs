/*
 * Wraps a payment method entity for editing and remembers the payment type the user last chose in
 * the context's session store. OnBusinessObjectChanged copies that remembered type into MethodType
 * whenever a new entity is attached, so new payment methods start with the previous choice.
 * Description and MethodType pass through to the entity, while CheckState is held only on this
 * wrapper. The list class wraps a sequence of IPaymentMethod.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    using System.Collections.Generic;

    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Utilities;

    public class UIPaymentMethod : UIEntity<IPaymentMethod>
    {
        /// <summary>
        /// Selection flag kept on the facade only; it is never written to the business object.
        /// </summary>
        bool _checkState;

        public PaymentType LastUsedMethodType
        {
            get
            {
                // With no context or no session store the default OnlineBankPayment is returned
                // and nothing is stored.
                if (Context == null || Context.SessionStore == null)
                    return PaymentType.OnlineBankPayment;

                var obj = Context.SessionStore.GetObject(StoreKeys.LastUsedPaymentMethodType);
                if (obj == null)
                {
                    // On the first read the default is written to the store, so later reads find a
                    // stored value and return it.
                    Context.SessionStore.SetObject(StoreKeys.LastUsedPaymentMethodType, PaymentType.OnlineBankPayment);
                    return PaymentType.OnlineBankPayment;
                }

                // The stored object is cast back to PaymentType.
                return (PaymentType)obj;
            }

            set
            {
                Context.SessionStore.SetObject(StoreKeys.LastUsedPaymentMethodType, value);
            }
        }

        public UIPaymentMethod(IPaymentMethod paymentMethod)
            : base(paymentMethod)
        {
        }

        // Switching to a new domain object
        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();

            // Only a new entity is defaulted from the session's last choice; existing entities
            // keep their stored type.
            if (BusinessObject != null)
            {
                // Set method to user's previous choice
                if (IsNew)
                    MethodType = LastUsedMethodType;
            }
        }

        #region Properties
        [BusinessEntityPropertyMapping("Description")]
        public string Description
        {
            get
            {
                return BusinessObject.Description;
            }
            set
            {
                BusinessObject.Description = value;
            }
        }

        [BusinessEntityPropertyMapping("Type")]
        public PaymentType MethodType
        {
            get
            {
                return BusinessObject.Type;
            }
            set
            {
                BusinessObject.Type = value;
            }
        }

        public string MethodTypeText
        {
            get
            {
                // Localised against the current product profile, so the same type can show
                // different text under different profiles.
                return BusinessObject.Type.GetLocalisedText(Context.ProductProfile);
            }
        }

        public bool CheckState
        {
            get
            {
                return _checkState;
            }
            set 
            {
                _checkState = value;
            }
        }
        #endregion
    }

    public class UIPaymentMethodList : UIEntityList<UIPaymentMethod, IPaymentMethod>
    {
        public UIPaymentMethodList() { }

        public UIPaymentMethodList(IEnumerable<IPaymentMethod> paymentMethodList)
            : base(paymentMethodList)
        {
        }
    }
}
