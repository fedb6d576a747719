// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Recurring transactions as stored: a schedule (RecurringSchedule set) runs one action
    /// (RecurringAction) that records a saved template (RecurringTemplate). The schedule also
    /// carries what the schedule lists show (NextDue, TemplateId, TemplateType, TemplateAmount,
    /// ActionId, Type), kept in step with its own values when it is stored or recorded.
    /// </summary>
    public static class RecurringSchedules
    {
        /// <summary>
        /// Per kind: the template, the action that records by itself, the action that reminds,
        /// and the template type the lists show.
        /// </summary>
        public static readonly Dictionary<RecurringTransactionContainerType, Tuple<Type, Type, Type, TemplateType>> Kinds =
            new Dictionary<RecurringTransactionContainerType, Tuple<Type, Type, Type, TemplateType>>
            {
                { RecurringTransactionContainerType.GeneralAccountingEvent, Kind<IGeneralAccountingEventTemplate, ICreateGeneralAccountingEventFromTemplateAction, IPromptUserToCreateGeneralAccountingEventFromTemplateAction>(TemplateType.JournalEntry) },
                { RecurringTransactionContainerType.CashPaymentEvent, Kind<ICashPaymentEventTemplate, ICreateCashPaymentEventFromTemplateAction, IPromptUserToCreateCashPaymentEventFromTemplateAction>(TemplateType.SpendMoney) },
                { RecurringTransactionContainerType.CashReceiptEvent, Kind<ICashReceiptEventTemplate, ICreateCashReceiptEventFromTemplateAction, IPromptUserToCreateCashReceiptEventFromTemplateAction>(TemplateType.ReceiveMoney) },
                { RecurringTransactionContainerType.TransferMoney, Kind<ITransferMoneyEventTemplate, ICreateTransferMoneyFromTemplateAction, IPromptUserToCreateTransferMoneyFromTemplateAction>(TemplateType.TransferMoney) },
                { RecurringTransactionContainerType.SaleEvent, Kind<ISaleEventTemplate, ICreateSaleEventFromTemplateAction, IPromptUserToCreateSaleEventFromTemplateAction>(TemplateType.Invoice) },
                { RecurringTransactionContainerType.SaleOrder, Kind<ISaleOrderTemplate, ICreateSaleOrderFromTemplateAction, IPromptUserToCreateSaleOrderFromTemplateAction>(TemplateType.SalesOrder) },
                { RecurringTransactionContainerType.SaleQuote, Kind<ISaleQuoteTemplate, ICreateSaleQuoteFromTemplateAction, IPromptUserToCreateSaleQuoteFromTemplateAction>(TemplateType.SalesQuote) },
                { RecurringTransactionContainerType.PurchaseBill, Kind<IPurchaseEventTemplate, ICreatePurchaseEventFromTemplateAction, IPromptUserToCreatePurchaseEventFromTemplateAction>(TemplateType.Bill) },
                { RecurringTransactionContainerType.PurchaseOrder, Kind<IPurchaseOrderTemplate, ICreatePurchaseOrderFromTemplateAction, IPromptUserToCreatePurchaseOrderFromTemplateAction>(TemplateType.PurchaseOrder) },
                { RecurringTransactionContainerType.PurchaseQuote, Kind<IPurchaseQuoteTemplate, ICreatePurchaseQuoteFromTemplateAction, IPromptUserToCreatePurchaseQuoteFromTemplateAction>(TemplateType.PurchaseQuote) },
            };

        private static Tuple<Type, Type, Type, TemplateType> Kind<TTemplate, TCreate, TPrompt>(TemplateType type)
        {
            return Tuple.Create(typeof(TTemplate), typeof(TCreate), typeof(TPrompt), type);
        }

        /// <summary>
        /// The due date one period of the frequency after the given one.
        /// </summary>
        public static DateTime NextAfter(DateTime due, ScheduleFrequency frequency)
        {
            switch (frequency)
            {
                case ScheduleFrequency.Monthly:
                default:
                    return due.AddMonths(1);
            }
        }

        /// <summary>
        /// A new record of the given interface (a template or an action kind).
        /// </summary>
        public static object New(Type type)
        {
            return typeof(Record).GetMethods().First(m => m.Name == nameof(Record.Create) && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(Type[]))
                .MakeGenericMethod(type).Invoke(null, new object[] { new Type[0] });
        }

        /// <summary>
        /// The kind whose template the record is; null when it is no template.
        /// </summary>
        public static RecurringTransactionContainerType? KindOf(object template)
        {
            foreach (var kind in Kinds)
            {
                if (kind.Value.Item1.IsInstanceOfType(template))
                {
                    return kind.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// The schedule's name is required and unique among the stored schedules.
        /// </summary>
        public static IEnumerable<IValidationResult> Check(CompanyFileData data, IPeriodicSchedule schedule)
        {
            if (schedule == null)
            {
                yield break;
            }
            if (string.IsNullOrWhiteSpace(schedule.Name))
            {
                yield return ValidationFinding.Error(schedule, nameof(IPeriodicSchedule.Name), RuleCode.StringRequired);
            }
            else if (data.List<IBusinessObject>(SetType.RecurringSchedule).Any(s => s.Id != schedule.Id
                && string.Equals(Record.Get<string>(s, nameof(IPeriodicSchedule.Name)), schedule.Name.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                yield return ValidationFinding.Error(schedule, nameof(IPeriodicSchedule.Name), RuleCode.NotUnique);
            }
        }

        /// <summary>
        /// Stores the template, the action pointing at it and the schedule running the action;
        /// returns the schedule's id.
        /// </summary>
        public static int Store(CompanyFileData data, IRecurringTransactionScheduleContainerBase container)
        {
            return Store(data, container.PeriodicSchedule ?? container.SubPeriodicSchedule, container.Action, container.Template);
        }

        public static int Store(CompanyFileData data, IPeriodicSchedule schedule, ICreateFromTemplateAction action, IAggregateRoot template)
        {
            var templateId = data.Save(SetType.RecurringTemplate, template);
            Record.Set(template, "Id", templateId);
            action.TemplateId = templateId;
            var actionId = data.Save(SetType.RecurringAction, action);
            Record.Set(action, "Id", actionId);

            schedule.Actions.Clear();
            schedule.Actions.Add(actionId);
            var kind = KindOf(template);
            Record.Set(schedule, "Name", schedule.Name?.Trim());
            Record.Set(schedule, "NextDue", (DateTime?)schedule.NextDueDate);
            Record.Set(schedule, "TemplateId", templateId);
            Record.Set(schedule, "ActionId", actionId);
            Record.Set(schedule, "Type", schedule is ISubPeriodicSchedule ? ScheduleType.SubPeriodicSchedule : ScheduleType.PeriodicSchedule);
            Record.Set(schedule, "TemplateType", kind.HasValue ? Kinds[kind.Value].Item4 : default(TemplateType));
            Record.Set(schedule, "TemplateAmount", Amount(template));
            var scheduleId = data.Save(SetType.RecurringSchedule, schedule);
            Record.Set(schedule, "Id", scheduleId);
            return scheduleId;
        }

        /// <summary>
        /// A journal template's amount is its debits; another template's is the sum of its lines, each
        /// with its tax, or its own amount when it has no lines (a transfer).
        /// </summary>
        public static decimal Amount(object template)
        {
            var values = Record.Values(template);
            if (!values.ContainsKey("Lines"))
            {
                return ValueOf(values.TryGetValue("Amount", out var own) ? own : null);
            }
            var lines = (Record.Get<System.Collections.IEnumerable>(template, "Lines") ?? new object[0]).Cast<object>();
            if (template is IGeneralAccountingEventTemplate)
            {
                lines = lines.Where(l => !Record.Get<bool>(l, "IsCredit"));
            }
            return lines.Sum(l => ValueOf(Record.Values(l).TryGetValue("Amount", out var amount) ? amount : null) + (Record.Get<ITaxTransaction>(l, "TaxTransaction")?.EffectiveTaxAmount?.Value ?? 0m));
        }

        private static decimal ValueOf(object amount)
        {
            var value = amount as IAmount;
            return value != null ? value.Value : amount is decimal ? (decimal)amount : 0m;
        }

        /// <summary>
        /// Records the stored schedule once: makes its transaction from the template, dated the
        /// due date, whose save moves the schedule on (see <see cref="Used"/>); a schedule with no
        /// template to record is moved on here. Gives the transaction made (the schedule itself
        /// when it has no template to record); null when the transaction could not be made, with
        /// the findings that stopped it.
        /// </summary>
        public static object RecordDue(StandInCompanyFile companyFile, IBusinessObject schedule, List<IValidationResult> results)
        {
            var data = companyFile.Data;
            var due = Record.Get<DateTime?>(schedule, "NextDue") ?? DateTime.Today;
            var template = data.Get<IAggregateRoot>(SetType.RecurringTemplate, Record.Get<int>(schedule, "TemplateId"));
            var made = Make(companyFile, template, due, results);
            if (made == null && template != null && KindOf(template).HasValue)
            {
                return null;
            }
            if (made == null)
            {
                MoveOn(data, schedule);
            }
            return made ?? (object)template ?? schedule;
        }

        /// <summary>
        /// Before a new entry made from a template is stored: moves on the schedule that records
        /// the template, once, whether the entry was made by the to-do list or on its own screen.
        /// The stored entry keeps no mark of the template.
        /// </summary>
        public static void Used(CompanyFileData data, object entry)
        {
            var templateId = Record.Get<int?>(entry, "RecurringTemplateId");
            if (!templateId.HasValue)
            {
                return;
            }
            Record.Values(entry).Remove("RecurringTemplateId");
            var schedule = data.Find<IBusinessObject>(SetType.RecurringSchedule, s => Record.Get<int>(s, "TemplateId") == templateId.Value);
            if (schedule != null)
            {
                MoveOn(data, schedule);
            }
        }

        /// <summary>
        /// Posts the stored schedule today and moves it on one period from its due date; a
        /// schedule with a count of times left counts one down, and one that has run out is no
        /// longer due.
        /// </summary>
        private static void MoveOn(CompanyFileData data, IBusinessObject schedule)
        {
            var today = DateTime.Today;
            var due = Record.Get<DateTime?>(schedule, "NextDue") ?? today;

            // A schedule whose times have run out or whose next date is past its end date is no
            // longer due.
            var next = NextAfter(due, Record.Get<ScheduleFrequency>(schedule, "Frequency"));
            var remaining = Record.Get<int?>(schedule, "RemainingTimes");
            if (remaining.HasValue)
            {
                remaining = Math.Max(0, remaining.Value - 1);
                Record.Set(schedule, "RemainingTimes", remaining);
            }
            var endDate = Record.Get<DateTime?>(schedule, "EndDate");
            var finished = remaining == 0 || (endDate.HasValue && next > endDate.Value);
            Record.Set(schedule, "LastPosted", (DateTime?)today);
            Record.Set(schedule, "NextDue", finished ? null : (DateTime?)next);
            Record.Set(schedule, "NextDueDate", next);
            data.Save(SetType.RecurringSchedule, schedule);
        }

        /// <summary>
        /// The template the stored action records; null when there is no such action.
        /// </summary>
        public static IAggregateRoot TemplateOfAction(CompanyFileData data, int actionId)
        {
            var action = data.Get<ICreateFromTemplateAction>(SetType.RecurringAction, actionId);
            return action == null ? null : data.Get<IAggregateRoot>(SetType.RecurringTemplate, action.TemplateId);
        }

        /// <summary>
        /// Fills a new entry from a template: the template's values except its identity, and a
        /// copy of each template line as a line of the entry. The entry is marked with the
        /// template, so its save moves the schedule on.
        /// </summary>
        public static T FromTemplate<T, TLine>(object template, T entry, DateTime date) where T : class where TLine : class
        {
            var skip = new HashSet<string> { "Id", "ChangeCtr", "EventId", "UID", "LifecycleUID", "DateOccurred", "Lines" };
            foreach (var value in Record.Values(template).Where(v => !skip.Contains(v.Key)))
            {
                Record.Set(entry, value.Key, value.Value);
            }
            Record.Set(entry, "DateOccurred", date);
            Record.Set(entry, "RecurringTemplateId", Record.Get<int>(template, "Id"));
            var templateLines = Record.Get<System.Collections.IEnumerable>(template, "Lines");
            if (templateLines == null)
            {
                return entry;
            }
            var lines = Record.Get<IList<TLine>>(entry, "Lines") ?? new List<TLine>();
            Record.Set(entry, "Lines", lines);
            foreach (var line in templateLines)
            {
                var copy = Record.Copy(line) as TLine ?? Record.Project<TLine>(Record.Copy(line));
                Record.Set(copy, "Id", 0);
                lines.Add(copy);
            }
            return entry;
        }

        /// <summary>
        /// A new general journal entry from the template, numbered as the journal screen does.
        /// </summary>
        public static IGeneralAccountingEvent Journal(StandInCompanyFile companyFile, object template, DateTime date)
        {
            return FromTemplate<IGeneralAccountingEvent, IGeneralAccountingEventLine>(template, new GeneralAccountingService(companyFile).NewEvent(), date);
        }

        /// <summary>
        /// A new spend money entry from the template, numbered as the spend money screen does.
        /// </summary>
        public static ICashPaymentEvent Payment(CompanyFileData data, object template, DateTime date)
        {
            var payment = BankingEvents.NewEvent<ICashPaymentEvent, ICashPaymentEventLineBase>(data, SetType.CashPaymentEvent, Record.Get<int?>(template, "AccountId"));
            return FromTemplate<ICashPaymentEvent, ICashPaymentEventLineBase>(template, payment, date);
        }

        /// <summary>
        /// A new receive money entry from the template, numbered as the receive money screen does.
        /// </summary>
        public static ICashReceiptEvent Receipt(CompanyFileData data, object template, DateTime date)
        {
            var receipt = BankingEvents.NewEvent<ICashReceiptEvent, ICashReceiptEventLineBase>(data, SetType.CashReceiptEvent, Record.Get<int?>(template, "AccountId"));
            return FromTemplate<ICashReceiptEvent, ICashReceiptEventLineBase>(template, receipt, date);
        }

        /// <summary>
        /// A new transfer from the template, numbered as the transfer money screen does.
        /// </summary>
        public static ITransferMoneyEvent Transfer(CompanyFileData data, object template, DateTime date)
        {
            return FromTemplate<ITransferMoneyEvent, object>(template, TransferMoneyEventContainerService.NewTransfer(data), date);
        }

        /// <summary>
        /// A new invoice from the template, numbered as the sales screen does.
        /// </summary>
        public static ISaleEvent Sale(CompanyFileData data, object template, DateTime date)
        {
            var sale = SaleContainerService.NewSale<ISaleEvent, ISaleEventLineBase>(data, IdentifierSequenceEventType.Sale);
            return FromTemplate<ISaleEvent, ISaleEventLineBase>(template, sale, date);
        }

        /// <summary>
        /// A new sale order or quote from the template, numbered as the sales screen does.
        /// </summary>
        public static T Sale<T, TLine>(CompanyFileData data, IdentifierSequenceEventType type, object template, DateTime date) where T : class where TLine : class
        {
            return FromTemplate<T, TLine>(template, SaleContainerService.NewSale<T, TLine>(data, type), date);
        }

        /// <summary>
        /// A new purchase order or quote from the template, numbered as the purchases screen does.
        /// </summary>
        public static T Purchase<T, TLine>(CompanyFileData data, SetType setType, object template, DateTime date) where T : class where TLine : class
        {
            return FromTemplate<T, TLine>(template, PurchaseEvents.NewPurchase<T, TLine>(data, setType), date);
        }

        /// <summary>
        /// The template with the id, or the one the recurring action records.
        /// </summary>
        public static IAggregateRoot Template(CompanyFileData data, int templateId, int actionId)
        {
            return data.Get<IAggregateRoot>(SetType.RecurringTemplate, templateId) ?? TemplateOfAction(data, actionId);
        }

        /// <summary>
        /// A new bill from the template, numbered as the purchases screen does.
        /// </summary>
        public static IPurchaseEvent Bill(CompanyFileData data, object template, DateTime date)
        {
            var bill = PurchaseEvents.NewPurchase<IPurchaseEvent, IPurchaseEventLineBase>(data, SetType.PurchaseEvent);
            return FromTemplate<IPurchaseEvent, IPurchaseEventLineBase>(template, bill, date);
        }

        /// <summary>
        /// The transaction the template records, stored through its own screen's save; null when
        /// that save refused it (with its findings) or the record is no template.
        /// </summary>
        private static object Make(StandInCompanyFile companyFile, IAggregateRoot template, DateTime due, List<IValidationResult> results)
        {
            IEnumerable<IValidationResult> findings = null;
            object made = null;
            if (template is IGeneralAccountingEventTemplate)
            {
                var journal = Journal(companyFile, template, due);
                made = new RecordJournalContainerService(companyFile).ProcessContainer(new RecordJournalContainer { GeneralAccountingEvent = journal }, out findings) ? journal : null;
            }
            else if (template is ICashPaymentEventTemplate)
            {
                var payment = Payment(companyFile.Data, template, due);
                made = new SpendMoneyContainerService(companyFile).ProcessContainer(new SpendMoneyContainer { CashPaymentEvent = payment }, out findings) ? payment : null;
            }
            else if (template is ICashReceiptEventTemplate)
            {
                var receipt = Receipt(companyFile.Data, template, due);
                made = new ReceiveMoneyContainerService(companyFile).ProcessContainer(new ApplicationServices.Container.SalesAU.ReceiveMoneyContainer { CashReceiptEvent = receipt }, out findings) ? receipt : null;
            }
            else if (template is ITransferMoneyEventTemplate)
            {
                var transfer = Transfer(companyFile.Data, template, due);
                made = new TransferMoneyEventContainerService(companyFile).ProcessContainer(new TransferMoneyEventContainer { TransferMoneyEvent = transfer }, out findings) ? transfer : null;
            }
            else if (template is ISaleEventTemplate)
            {
                var sale = Sale(companyFile.Data, template, due);
                made = new SaleContainerService(companyFile).ProcessContainer(new SaleEventContainer { SaleEvent = sale, SelectedCardId = sale.CardId }, out findings) ? sale : null;
            }
            else if (template is IPurchaseEventTemplate)
            {
                var bill = Bill(companyFile.Data, template, due);
                made = new PurchaseContainerService(companyFile).ProcessContainer(new PurchaseBillContainer { PurchaseEvent = bill }, out findings) ? bill : null;
            }
            else if (template is ISaleOrderTemplate)
            {
                var order = Sale<ISaleOrder, ISaleOrderLineBase>(companyFile.Data, IdentifierSequenceEventType.Order, template, due);
                made = new SaleContainerService(companyFile).ProcessContainer(new SaleOrderContainer { SaleOrder = order, SelectedCardId = order.CardId }, out findings) ? order : null;
            }
            else if (template is ISaleQuoteTemplate)
            {
                var quote = Sale<ISaleQuote, ISaleQuoteLineBase>(companyFile.Data, IdentifierSequenceEventType.Quote, template, due);
                made = new SaleContainerService(companyFile).ProcessContainer(new SaleQuoteContainer { SaleQuote = quote, SelectedCardId = quote.CardId }, out findings) ? quote : null;
            }
            else if (template is IPurchaseOrderTemplate)
            {
                var order = Purchase<IPurchaseOrder, IPurchaseOrderLineBase>(companyFile.Data, SetType.PurchaseOrder, template, due);
                made = new PurchaseContainerService(companyFile).ProcessContainer(new PurchaseOrderContainer { PurchaseOrder = order }, out findings) ? order : null;
            }
            else if (template is IPurchaseQuoteTemplate)
            {
                var quote = Purchase<IPurchaseQuote, IPurchaseQuoteLineBase>(companyFile.Data, SetType.PurchaseQuote, template, due);
                made = new PurchaseContainerService(companyFile).ProcessContainer(new PurchaseQuoteContainer { PurchaseQuote = quote }, out findings) ? quote : null;
            }
            if (made == null && findings != null)
            {
                results.AddRange(findings);
            }
            return made;
        }
    }
}
