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
    /// Loads and saves transfers between two accounts. A transfer names both accounts, they
    /// differ, and it moves a positive amount.
    /// </summary>
    public class TransferMoneyEventContainerService : StandInService, ITransferMoneyEventContainerService
    {
        public TransferMoneyEventContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public static ITransferMoneyEvent NewTransfer(CompanyFileData data)
        {
            return Record.Create<ITransferMoneyEvent>(new Dictionary<string, object>
            {
                { nameof(ITransferMoneyEvent.DateOccurred), DateTime.Today },
                { nameof(ITransferMoneyEvent.EventId), GeneralAccountingService.NextNumber(data) },
            });
        }

        public static IEnumerable<IValidationResult> Rules(ITransferMoneyEvent transfer)
        {
            if (!transfer.FromAccountId.HasValue)
            {
                yield return ValidationFinding.Error(transfer, nameof(ITransferMoneyEvent.FromAccountId), RuleCode.Required);
            }
            if (!transfer.ToAccountId.HasValue)
            {
                yield return ValidationFinding.Error(transfer, nameof(ITransferMoneyEvent.ToAccountId), RuleCode.Required);
            }
            else if (transfer.ToAccountId == transfer.FromAccountId)
            {
                yield return ValidationFinding.Error(transfer, nameof(ITransferMoneyEvent.ToAccountId), RuleCode.SameAccountOnBothSides);
            }
            if (transfer.Amount <= 0)
            {
                yield return ValidationFinding.Error(transfer, nameof(ITransferMoneyEvent.Amount), RuleCode.AmountMustBePositive);
            }
        }

        public ICompositeObject<ITransferMoneyEventContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<ITransferMoneyEventContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, NewTransfer(Data));
        }

        public ICompositeObject<ITransferMoneyEventContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var transfer = Data.Get<ITransferMoneyEvent>(SetType.TransferMoneyEvent, id);
            return transfer == null ? null : Composite(objectSetVersions, transfer);
        }

        /// <summary>
        /// A new transfer made from the template a recurring transaction's action records.
        /// </summary>
        public ICompositeObject<ITransferMoneyEventContainer> GetCompositeObjectFromByActionId(IEnumerable<IObjectSetVersion> objectSetVersions, int actionId)
        {
            var template = RecurringSchedules.TemplateOfAction(Data, actionId);
            return template == null ? null : Composite(objectSetVersions, RecurringSchedules.Transfer(Data, template, DateTime.Today));
        }

        /// <summary>
        /// A new transfer moving the stored one's amount back.
        /// </summary>
        public ICompositeObject<ITransferMoneyEventContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var stored = Data.Get<ITransferMoneyEvent>(SetType.TransferMoneyEvent, id);
            if (stored == null)
            {
                return null;
            }
            var reversal = NewTransfer(Data);
            reversal.FromAccountId = stored.ToAccountId;
            reversal.ToAccountId = stored.FromAccountId;
            reversal.Amount = stored.Amount;
            reversal.Memo = stored.Memo;
            return Composite(objectSetVersions, reversal);
        }

        public bool ProcessContainerTransferMoney(ITransferMoneyEventContainer container, out ITransferMoneyEventContainerResultWithValidation result)
        {
            var transfer = container.TransferMoneyEvent;
            var results = Rules(transfer).ToList();
            var values = new Dictionary<string, object> { { nameof(ITransferMoneyEventContainerResultWithValidation.ValidationResults), results } };
            if (!results.Any())
            {
                var saved = BankingEvents.Save(Data, SetType.TransferMoneyEvent, transfer);
                values[nameof(ITransferMoneyEventContainerResult.SavedTransferMoneyId)] = (int?)saved.Id;
                values[nameof(ITransferMoneyEventContainerResult.SavedTransferMoneyEventId)] = saved.EventId;
            }
            result = Record.Create<ITransferMoneyEventContainerResultWithValidation>(values);
            return !results.Any();
        }

        public void ProcessContainerTransferMoney(ITransferMoneyEventContainer container, out ITransferMoneyEventContainerResult result)
        {
            ProcessContainerTransferMoney(container, out ITransferMoneyEventContainerResultWithValidation withValidation);
            result = withValidation;
        }

        public bool ProcessContainer(ITransferMoneyEventContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var saved = ProcessContainerTransferMoney(container, out ITransferMoneyEventContainerResultWithValidation result);
            warnings = result.ValidationResults;
            return saved;
        }

        public void ProcessContainer(ITransferMoneyEventContainer container)
        {
            ProcessContainer(container, out _);
        }

        private ICompositeObject<ITransferMoneyEventContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, ITransferMoneyEvent transfer)
        {
            return CompositeBuilder.Build<ITransferMoneyEventContainer>(CompanyFile, objectSetVersions, new TransferMoneyEventContainer { TransferMoneyEvent = transfer }, false, out _);
        }
    }
}
