// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// A recurring transaction of one kind: a new one is a monthly schedule due today that reminds
    /// the user, with an empty template of the kind; a stored one loads with its action and
    /// template. Saving needs a unique schedule name and a template; a journal's template keeps
    /// the journal's rules.
    /// </summary>
    public class RecurringTransactionScheduleContainerService : StandInContainerService<IRecurringTransactionScheduleContainerBase>, IRecurringTransactionScheduleContainerService
    {
        public RecurringTransactionScheduleContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IRecurringTransactionScheduleContainerBase> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id, RecurringTransactionContainerType containerType)
        {
            return Compose(objectSetVersions, Load(id, containerType));
        }

        public ICompositeObject<IRecurringTransactionScheduleContainerBase> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions, RecurringTransactionContainerType containerType)
        {
            return Compose(objectSetVersions, New(containerType));
        }

        protected override IRecurringTransactionScheduleContainerBase Load(int? id)
        {
            return id.HasValue ? Load(id.Value, null) : null;
        }

        protected override void Save(IRecurringTransactionScheduleContainerBase container)
        {
            RecurringSchedules.Store(Data, container);
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var container = entity as IRecurringTransactionScheduleContainerBase;
            if (container == null)
            {
                yield break;
            }
            if (container.Template == null)
            {
                yield return ValidationFinding.Error(container, nameof(container.Template), RuleCode.RecordMissing);
            }
            if (container.Action == null)
            {
                yield return ValidationFinding.Error(container, nameof(container.Action), RuleCode.RecordMissing);
            }
            foreach (var result in RecurringSchedules.Check(Data, container.PeriodicSchedule ?? container.SubPeriodicSchedule))
            {
                yield return result;
            }
            if (container.Template is IGeneralAccountingEventTemplate)
            {
                // The journal's own rules, on the journal the template records.
                foreach (var result in new GeneralAccountingService(CompanyFile).Validate(RecurringSchedules.Journal(CompanyFile, container.Template, DateTime.Today)))
                {
                    yield return result;
                }
            }
        }

        private IRecurringTransactionScheduleContainerBase New(RecurringTransactionContainerType containerType)
        {
            var container = Empty(containerType);
            container.PeriodicSchedule = new PeriodicScheduleService(CompanyFile).GetNewItem();
            container.Action = (ICreateFromTemplateAction)RecurringSchedules.New(RecurringSchedules.Kinds[containerType].Item3);
            container.Template = (IAggregateRoot)RecurringSchedules.New(RecurringSchedules.Kinds[containerType].Item1);
            return container;
        }

        /// <summary>
        /// The stored schedule with its action and template; the kind comes from the template when
        /// none is given. Null when there is no such schedule.
        /// </summary>
        private IRecurringTransactionScheduleContainerBase Load(int id, RecurringTransactionContainerType? containerType)
        {
            var schedule = Data.Get<IPeriodicSchedule>(SetType.RecurringSchedule, id);
            if (schedule == null)
            {
                return null;
            }
            var action = schedule.Actions.Any() ? Data.Get<ICreateFromTemplateAction>(SetType.RecurringAction, schedule.Actions.First()) : null;
            var template = action == null ? null : Data.Get<IAggregateRoot>(SetType.RecurringTemplate, action.TemplateId);
            var container = Empty(containerType ?? RecurringSchedules.KindOf(template) ?? RecurringTransactionContainerType.GeneralAccountingEvent);
            if (schedule is ISubPeriodicSchedule)
            {
                container.SubPeriodicSchedule = (ISubPeriodicSchedule)schedule;
            }
            else
            {
                container.PeriodicSchedule = schedule;
            }
            container.Action = action;
            container.Template = template;
            return container;
        }

        private static RecurringTransactionScheduleContainer Empty(RecurringTransactionContainerType containerType)
        {
            switch (containerType)
            {
                case RecurringTransactionContainerType.TransferMoney: return new TransferMoneyTemplateContainer();
                case RecurringTransactionContainerType.SaleEvent: return new SaleEventTemplateContainer();
                case RecurringTransactionContainerType.SaleQuote: return new SaleQuoteTemplateContainer();
                case RecurringTransactionContainerType.SaleOrder: return new SaleOrderTemplateContainer();
                case RecurringTransactionContainerType.CashPaymentEvent: return new CashPaymentTemplateContainer();
                case RecurringTransactionContainerType.CashReceiptEvent: return new CashReceiptTemplateContainer();
                case RecurringTransactionContainerType.PurchaseOrder: return new PurchaseOrderTemplateContainer();
                case RecurringTransactionContainerType.PurchaseQuote: return new PurchaseQuoteTemplateContainer();
                case RecurringTransactionContainerType.PurchaseBill: return new PurchaseBillTemplateContainer();
                default: return new GeneralAccountingEventTemplateContainer();
            }
        }

        private ICompositeObject<IRecurringTransactionScheduleContainerBase> Compose(IEnumerable<IObjectSetVersion> objectSetVersions, IRecurringTransactionScheduleContainerBase container)
        {
            return container == null ? null : CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
