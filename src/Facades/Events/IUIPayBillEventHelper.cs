/*
 * Helps a UI pay bill build its lines and apply a payment amount to bills, in local or foreign
 * currency.
 */
using System.ComponentModel;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public interface IUIPayBillEventHelper
    {
        /// <summary>
        /// includeClosedLines decides whether closed lines are built into the returned binding
        /// list.
        /// </summary>
        BindingList<IUIPayBillEventLine> ConstructLines(IUIContext context, UIPayBillEvent payBill, bool includeClosedLines);
        int? ApplyExactAmountToBill(UIPayBillEvent payBill);
        decimal AutoApplyPaymentsOnPurchase(UIPayBillEvent payBill, decimal amount);
        decimal AutoApplyPaymentsOnPurchaseForeign(IUIPayBillEvent payBill, decimal amount);
    }
}
