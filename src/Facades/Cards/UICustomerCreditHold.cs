/*
 * Exposes a customer's credit limit and on-hold flag from the selling details for editing.
 * CreditLimit reads and writes through the mutable amount wrapper returned by CreditLimitMutable,
 * which the attribute links to it, while IsOnHold goes straight to the business object.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UICustomerCreditHold: UIEntity<ICustomerSellingDetails>
    {
        public UICustomerCreditHold(ICustomerSellingDetails customerSellingDetails) : base(customerSellingDetails)
        {
        }

        public IUIMutableAmount CreditLimitMutable => BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.CreditLimit);

        [MultiCurrencyAmountMappingAttribute("CreditLimitMutable")]
        public Decimal CreditLimit
        {
            get
            {
                return CreditLimitMutable.Value;
            }
            set
            {
                CreditLimitMutable.Value = value;
            }
        }

        public bool IsOnHold
        {
            get
            {
                return BusinessObject.IsOnHold;
            }
            set
            {
                // The value is written directly onto the wrapped selling details.
                BusinessObject.IsOnHold = value;
            }
        }
        
    }
}
