/*
 * Typed list of credit hold facades over customer selling details; the constructor hands the
 * records to the base entity list.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UICustomerCreditHoldList: UIEntityList<UICustomerCreditHold, ICustomerSellingDetails>
    {
        public UICustomerCreditHoldList(IEnumerable<ICustomerSellingDetails> sellingDetailsList) : base(sellingDetailsList)
        {
        }
    }
}
