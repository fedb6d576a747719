// Business-layer stand-in.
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
    /// Transfers kept as named templates to record again later. A template needs a name and the
    /// two accounts; its amount may be left at nothing.
    /// </summary>
    public class TransferMoneyTemplateContainerService : StandInService, ITransferMoneyTemplateContainerService
    {
        public TransferMoneyTemplateContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ITransferMoneyTemplateContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<ITransferMoneyTemplateContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, new TransferMoneyTemplateContainer { TransferMoneyEvent = TransferMoneyEventContainerService.NewTransfer(Data) });
        }

        public ICompositeObject<ITransferMoneyTemplateContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var template = Data.Get<ITransferMoneyEvent>(SetType.TransferMoneyTemplate, id);
            return template == null ? null : Composite(objectSetVersions, new TransferMoneyTemplateContainer { TransferMoneyEvent = template, TemplateName = Record.Get<string>(template, "TemplateName") });
        }

        public bool ProcessContainer(ITransferMoneyTemplateContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var transfer = container.TransferMoneyEvent;
            var results = TransferMoneyEventContainerService.Rules(transfer).Where(r => r.PropertyName != nameof(ITransferMoneyEvent.Amount)).ToList();
            if (string.IsNullOrWhiteSpace(container.TemplateName))
            {
                // The template is the transfer stored under its name, so the finding is on the transfer.
                results.Add(ValidationFinding.Error(transfer, string.Empty, RuleCode.Required));
            }
            warnings = results;
            if (results.Any())
            {
                return false;
            }
            Record.Set(transfer, "TemplateName", container.TemplateName);
            Data.Save(SetType.TransferMoneyTemplate, transfer);
            return true;
        }

        public void ProcessContainer(ITransferMoneyTemplateContainer container)
        {
            ProcessContainer(container, out var results);
            StopOnError(results);
        }

        private ICompositeObject<ITransferMoneyTemplateContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, ITransferMoneyTemplateContainer container)
        {
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
