// Business-layer stand-in.
using System.Collections;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The computed members of the banking records.
    /// </summary>
    public static class BankingDefinitions
    {
        public static void Register()
        {
            // A payment's or receipt's amount is the sum of its lines' net amounts (a pay's is its
            // net pay, without the employer's super; one listed with its tax, its total; a sale's
            // as its sales definition gives it); a transfer holds the amount set on it.
            Record.Define<IBaseTransferEvent>("Amount", (transfer, arguments) =>
                transfer is ISaleEvent sale ? sale.Amount
                : transfer is IEmployeePaymentEvent pay ? BankingEvents.Amount(pay.NetPay)
                : Record.Get<bool>(transfer, "IsListedWithTax") ? BankingEvents.Amount(PurchaseEvents.TotalAmount(transfer))
                : Record.Values(transfer).TryGetValue("Lines", out var lines) && lines is IEnumerable list
                    ? BankingEvents.Amount(list.OfType<object>().Sum(l => Record.Get<IMutableAmount>(l, "Amount")?.Value ?? 0m))
                    : Record.Get<IAmount>(transfer, "Amount"));

            // What a payment to a card starts from: the supplier's buying details.
            Record.Define<ICashPaymentCardExtras>("ExpenseAccountId", (extras, arguments) => Record.Get<ISupplierBuyingDetails>(extras, "BuyingDetails")?.ExpenseAccountId ?? 0);
            Record.Define<ICashPaymentCardExtras>("TaxablePaymentsReporting", (extras, arguments) => Record.Get<ISupplierBuyingDetails>(extras, "BuyingDetails")?.TaxablePaymentsReporting);
        }
    }
}
