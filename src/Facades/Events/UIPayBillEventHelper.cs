/*
 * Builds and fills the line list for a supplier payment event, then spreads a paid amount over
 * that event's purchase lines. ConstructLines either creates fresh input lines from the supplier's
 * outstanding bills and orders, or wraps the lines already stored on the event, and sorts the
 * result for display. The account lookups give each fresh line its posting account from the
 * context's default accounts. Once lines are built, the apply methods write applied amounts onto
 * them, in either the local or the foreign currency, and return what is left over.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using VALNEVIK.Huxley.API.Blades.Constants;
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.BAS;
    using VALNEVIK.Huxley.API.Entities.Core;
    using VALNEVIK.Huxley.API.Entities.Lines;
    using VALNEVIK.Huxley.API.Entities.PurchaseDiscount;
    using VALNEVIK.Huxley.API.Entities.Tax;
    using VALNEVIK.Huxley.API.TaxEntities;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities.BAS;
    using VALNEVIK.Huxley.Presentation.API.PurchaseDiscount;
    using VALNEVIK.Huxley.Presentation.API.TaxEntities;
    using VALNEVIK.Huxley.Presentation.API.Tax;
    using VALNEVIK.Huxley.Presentation.AP;
    using VALNEVIK.Huxley.UI.API;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Framework.Controls;
    using VALNEVIK.Huxley.UI.Framework.Controls.Editors;
    using VALNEVIK.Huxley.UI.Framework.Controls.Grid;
    using VALNEVIK.Huxley.UI.Model.Context;
    using VALNEVIK.Huxley.UI.Model.Events;
    using VALNEVIK.Huxley.UI.Model.Facades.Sale;
    using VALNEVIK.Huxley.UI.Model.Grouping.Builders;
    using VALNEVIK.Huxley.UI.Model.Grouping.Types.Core;
    using VALNEVIK.Huxley.UI.Model.Services.InvoiceEvent;
    using VALNEVIK.Huxley.UI.Model.Services.OrderEvent;
    using VALNEVIK.Huxley.Utilities;

    /// <summary>
    /// Helps with pay bill events
    /// </summary>
    public class UIPayBillEventHelper : IUIPayBillEventHelper
    {
        /// <summary>
        /// ConstructLines
        /// </summary>
        /// <param name="context">the context</param>
        /// <param name="payBill">the pay bill event</param>
        /// <param name="includeClosedLines">the include closed lines flag</param>
        /// <returns>the pay bill event lines</returns>
        public BindingList<IUIPayBillEventLine> ConstructLines(IUIContext context, UIPayBillEvent payBill, bool includeClosedLines)
        {
            var display = new BindingList<IUIPayBillEventLine>();
            var uiBillLines = new List<IUIPayBillEventLine>();
            var biz = payBill.BusinessObject;

            // A new, non-reversal event gets input lines made from the supplier's open purchases.
            // A saved event or a reversal shows its stored lines instead. A new event with no
            // CardId yields an empty list.
            if (payBill.IsNew && !biz.IsReversal)
            {
                if (biz.CardId.HasValue)
                {
                    // Reuses the context when it already offers pay-bill lookups, and otherwise
                    // wraps it so that InjectPayBillLine is available.
                    var payBillContext = context as IPayBillContext ?? new PayBillContext(context);

                    IEnumerable<IPurchaseDiscountSummary> discountBills;
                    IEnumerable<IPayBillToPurchaseEventLine> eventLines;
                    IEnumerable<IPayBillToPurchaseOrderLine> orderLines;

                    var eventLinesCount = 0;
                    var orderLinesCount = 0;

                    // Fills the three out sequences for the supplier card. The includeClosedLines
                    // flag is passed through to decide whether closed purchases are also returned.
                    payBillContext.InjectPayBillLine(includeClosedLines, biz.CardId.Value, out discountBills, out eventLines, out orderLines);

                    var lstBillLines = eventLines.ToListWithCheck();
                    var lstOrderLines = orderLines.ToListWithCheck();

                    // Each Bill summary takes the next unused event line and each Order summary
                    // the next unused order line. So the k-th bill summary pairs with the k-th
                    // entry of lstBillLines, and the lists must hold at least as many entries as
                    // there are summaries of each type, or the indexing throws.
                    foreach (var bill in discountBills)
                    {
                        var ui = payBill.BuildUIObject<IPurchaseDiscountSummary, UIPayBillEventLineInput>(bill);
                        ui.InjectParentEvent(payBill);
                        if (ui.LineType == PurchaseRegisterType.Bill)
                        {
                            var line = lstBillLines[eventLinesCount];
                            line.PurchaseEventId = bill.Id;
                            // Bill lines post against the Trade Creditors default account, while
                            // order lines post against Deposits Taken On Purchase Orders.
                            line.AccountId = this.GetTradeCreditorsAccountId(context);
                            ui.InjectNewPurchaseLine(line);
                            eventLinesCount++;
                        }
                        else if (ui.LineType == PurchaseRegisterType.Order)
                        {
                            var line = lstOrderLines[orderLinesCount];
                            line.PurchaseOrderId = bill.Id;
                            line.AccountId = this.GetDepositsTakenAccountId(context);
                            ui.InjectNewPurchaseLine(line);
                            orderLinesCount++;
                        }

                        uiBillLines.Add(ui);

                        // reset temporary values
                        ui.ResetDiscount();
                    }
                }
            }
            else
            {
                foreach (var line in payBill.BusinessObject.Lines)
                {
                    // Each stored line is wrapped by the UI type that matches its interface. A
                    // line of neither type is left out of the display.
                    if (line is IPayBillToPurchaseEventLine)
                    {
                        var bo = payBill.BuildUIObject<IPayBillToPurchaseEventLine, UIPayBillToPurchaseEventLine>(line as IPayBillToPurchaseEventLine);
                        bo.InjectParentEvent(payBill);
                        uiBillLines.Add(bo);
                    }

                    if (line is IPayBillToPurchaseOrderLine)
                    {
                        var bo = payBill.BuildUIObject<IPayBillToPurchaseOrderLine, UIPayBillToPurchaseOrderLine>(line as IPayBillToPurchaseOrderLine);
                        bo.InjectParentEvent(payBill);
                        uiBillLines.Add(bo);
                    }
                }
            }

            // Sorts by status code descending, then oldest date first, then linked purchase
            // number, and copies the result into the BindingList the caller binds to.
            uiBillLines.OrderByDescending(o => o.StatusCode).ThenBy(o => o.Date).ThenBy(o => o.LinkedPurchaseNumber).ForEach(display.Add);

            return display;
        }

        /// <summary>
        /// Gets the value of the Trade Creditors Account Id
        /// </summary>
        /// <param name="context">UI context</param>
        /// <returns>Trade Creditors Account Id</returns>
        private int GetTradeCreditorsAccountId(IUIContext context)
        {
            // First throws when no TradeCreditors setting exists. A setting with no AccountId
            // gives 0.
            return context.DefaultAccounts.First(a => a.SettingType == DefaultAccountSettingType.TradeCreditors).AccountId.GetValueOrDefault();
        }

        /// <summary>
        /// Gets the value of the Deposits Taken Account Id
        /// </summary>
        /// <param name="context">UI context</param>
        /// <returns>Deoposits Taken Account Id</returns>
        private int GetDepositsTakenAccountId(IUIContext context)
        {
            // When the setting has no AccountId this returns -1, unlike the 0 returned for Trade
            // Creditors.
            return context.DefaultAccounts.First(a => a.SettingType == DefaultAccountSettingType.DepositsTakenOnPurchaseOrders).AccountId.GetValueOrDefault(-1);
        }

        /// <summary>
        /// Applies the exact amount to an outstanding bill
        /// </summary>
        /// <param name="payBill">pay bill</param>
        /// <returns>The index of the row updated</returns>
        public int? ApplyExactAmountToBill(UIPayBillEvent payBill)
        {
            // Only an open line whose PurchaseAmount equals AmountPaid exactly qualifies, and the
            // earliest one is chosen. For example, with AmountPaid 150 and two open lines of 150,
            // the one with the earlier date gets AppliedAmount 150, and its position in
            // payBill.Lines is returned.
            var matchingBill = payBill.Lines.Where(l => l.StatusCode == PurchaseRegisterStatus.Open && l.PurchaseAmount == payBill.AmountPaid).OrderBy(l => l.Date).FirstOrDefault();
            if (matchingBill == null)
            {
                // Returns null when no open line matches, and no line is changed in that case.
                return null;
            }

            matchingBill.AppliedAmount = payBill.AmountPaid;
            return payBill.Lines.IndexOf(matchingBill);
        }

        /// <summary>
        /// Automatically apply payments based on finance charges and payment applied to lines.
        /// </summary>
        /// <param name="payBill">The UI Pay Bill Event</param>
        /// <param name="amount">The amount to apply to the bill(s).</param>
        /// <returns>Returns the total amount left after bills paid.</returns>
        public decimal AutoApplyPaymentsOnPurchase(UIPayBillEvent payBill, decimal amount)
        {
            var totalAmount = amount;
            // Clears the finance charge before allocating, so the whole amount goes to bills.
            payBill.FinanceCharge = decimal.Zero;

            // Spreads the amount over open bills, oldest first, and skips order lines. Each bill
            // is either paid in full or takes whatever remains. For example, 300 spread over bills
            // owing 100 and 250 gives AppliedAmount 100 and then 200, and returns 0. An amount of
            // 400 gives 100 and 250 and returns 50.
            foreach (var ui in payBill.Lines.Where(x => x.LineType == PurchaseRegisterType.Bill).Where(x => x.StatusCode == PurchaseRegisterStatus.Open).OrderBy(x => x.Date))
            {
                if (ui.TotalOwed.GetValueOrDefault(decimal.Zero) > totalAmount)
                {
                    ui.AppliedAmount = totalAmount == decimal.Zero ? decimal.Zero : totalAmount;
                    totalAmount = decimal.Zero;
                }
                else
                {
                    // A bill with no TotalOwed gets AppliedAmount 0 and leaves the remainder
                    // unchanged. Once the remainder reaches 0, later bills owing more than that
                    // are set to 0.
                    ui.AppliedAmount = ui.TotalOwed.HasValue == true ? ui.TotalOwed.Value : decimal.Zero;
                    totalAmount = totalAmount - ui.TotalOwed.GetValueOrDefault(decimal.Zero);
                }
            }

            return totalAmount;
        }

        /// <summary>
        /// Automatically apply payments based on finance charges and payment applied to lines.
        /// </summary>
        /// <param name="payBill">The UI Pay Bill Event</param>
        /// <param name="amount">The amount to apply to the bill(s).</param>
        /// <returns>Returns the total amount left after bills paid.</returns>
        public decimal AutoApplyPaymentsOnPurchaseForeign(IUIPayBillEvent payBill, decimal amount)
        {
            var totalAmount = amount;
            // Foreign-currency counterpart of AutoApplyPaymentsOnPurchase. It works on the foreign
            // finance charge and the foreign owed and applied amounts, and it accepts the event
            // through its interface.
            payBill.FinanceChargeForeign = decimal.Zero;

            foreach (var b in payBill.Lines.Where(x => x.LineType == PurchaseRegisterType.Bill).Where(x => x.StatusCode == PurchaseRegisterStatus.Open).OrderBy(x => x.Date))
            {
                // When TotalOwedForeign is null this lifted comparison is false, so the else
                // branch applies 0 and subtracts nothing.
                if (b.TotalOwedForeign > totalAmount)
                {
                    b.AppliedAmountForeign = totalAmount == decimal.Zero ? decimal.Zero : totalAmount;
                    totalAmount = decimal.Zero;
                }
                else
                {
                    b.AppliedAmountForeign = b.TotalOwedForeign.GetValueOrDefault(decimal.Zero);
                    totalAmount = totalAmount - b.TotalOwedForeign.GetValueOrDefault(decimal.Zero);
                }
            }

            // The returned remainder is positive only when the amount exceeds the total owed on
            // all open bills, and it stays in the foreign currency of the input amount.
            return totalAmount;
        }
    }
}
