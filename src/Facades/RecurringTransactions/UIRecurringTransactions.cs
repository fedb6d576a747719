/*
 * Facade over one schedule list entry that turns its data into display text. FirstTemplateTypeText
 * maps each template type to a fixed English label, and NextDueText formats the next due date or
 * gives an empty string.
 */
using System;

using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIRecurringTransactions : UIRecurringTransactionScheduleList
    {
        public UIRecurringTransactions(IScheduleList sl)
            : base(sl)
        {
        }

        public string FirstTemplateTypeText
        {
            get
            {
                // Each listed TemplateType value maps to one label; any other value, such as an
                // integer cast to the enum, reaches the default and throws. A new enum member
                // therefore needs its own case here.
                switch (TemplateType)
                {
                    case TemplateType.Invoice:
                        return "Invoice";
                    case TemplateType.SalesOrder:
                        return "Sales Order";
                    case TemplateType.SalesQuote:
                        return "Sales Quote";
                    case TemplateType.Bill:
                        return "Bill";
                    case TemplateType.PurchaseOrder:
                        return "Purchase Order";
                    case TemplateType.PurchaseQuote:
                        return "Purchase Quote";
                    case TemplateType.SpendMoney:
                        return "Spend Money";
                    case TemplateType.ReceiveMoney:
                        return "Receive Money";
                    case TemplateType.TransferMoney:
                        return "Transfer Money";
                    case TemplateType.JournalEntry:
                        return "Journal Entry";
                    default:
                        // A plain Exception rather than a more specific type, so callers cannot
                        // catch this case apart from other failures.
                        throw new Exception("Unknown type");
                }
            }
        }

        public override string NextDueText
        {
            // With no NextDue this gives an empty string; otherwise ToShortDateString formats the
            // date with the current culture's short date pattern, so the text differs between
            // machines set to different cultures.
            get { return BusinessObject.NextDue.HasValue ? BusinessObject.NextDue.Value.ToShortDateString() : string.Empty; }
        }
    }
}
