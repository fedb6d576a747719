using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// The fixed ids under which the screens that record business events are stored with the
    /// events they create. The ids are kept in the company file, so they never change.
    /// </summary>
    public static class IdToUIViewMapping
    {
        private static readonly IDictionary<UIViewType, int> ViewToId = new Dictionary<UIViewType, int>
        {
            { UIViewType.EnterGeneralAccountingEvents, 1 },
            { UIViewType.EnterCashPaymentEvent, 2 },
            { UIViewType.EnterCashReceiptEvent, 3 },
            { UIViewType.CashPaymentBillAllocate, 4 },
            { UIViewType.CashPaymentElectronicPayment, 5 },
            { UIViewType.CashPaymentPaySuper, 6 },
            { UIViewType.CashReceiptBankDeposit, 7 },
            { UIViewType.PurchaseInvoice, 8 },
            { UIViewType.SaleInvoice, 9 }
        };

        private static readonly IDictionary<int, UIViewType> IdToView = ViewToId.ToDictionary(x => x.Value, x => x.Key);

        /// <summary>
        /// The screen stored under <paramref name="id"/>, or <see cref="UIViewType.None"/> for an id
        /// that has none.
        /// </summary>
        public static UIViewType GetUIViewTypeForId(int id)
        {
            UIViewType viewType;
            return IdToView.TryGetValue(id, out viewType) ? viewType : UIViewType.None;
        }

        /// <summary>
        /// The id stored for <paramref name="viewType"/>, or <see cref="int.MinValue"/> for a screen
        /// that has none.
        /// </summary>
        public static int GetIdForUIViewType(UIViewType viewType)
        {
            int id;
            return ViewToId.TryGetValue(viewType, out id) ? id : int.MinValue;
        }
    }
}
