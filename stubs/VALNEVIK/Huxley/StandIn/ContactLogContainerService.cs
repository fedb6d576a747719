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
    /// One entry of a card's contact log: a new one dated today for a card, or a stored one. An
    /// entry must belong to a stored card; when it does not, the finding is about the whole entry.
    /// </summary>
    public class ContactLogContainerService : StandInService, IContactLogContainerService
    {
        public ContactLogContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IContactLogContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return null;
        }

        public ICompositeObject<IContactLogContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var log = Data.Get<IContactLog>(SetType.ContactLog, id);
            return log == null ? null : Composite(objectSetVersions, log);
        }

        public ICompositeObject<IContactLogContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions, 0);
        }

        public ICompositeObject<IContactLogContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions, int cardId)
        {
            var log = Record.Create<IContactLog>();
            log.CardId = cardId;
            log.ContactDate = DateTime.Today;
            return Composite(objectSetVersions, log);
        }

        public bool ProcessContainer(IContactLogContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var results = new List<IValidationResult>();
            if (Data.Get<ICard>(CardService.Cards, container.ContactLog.CardId) == null)
            {
                results.Add(ValidationFinding.Error(container.ContactLog, null, RuleCode.RecordMissing));
            }
            warnings = results;
            if (results.Any())
            {
                return false;
            }
            Data.Save(SetType.ContactLog, container.ContactLog);
            return true;
        }

        /// <summary>
        /// Saves when nothing breaks a rule.
        /// </summary>
        public void ProcessContainer(IContactLogContainer container)
        {
            ProcessContainer(container, out _);
        }

        private ICompositeObject<IContactLogContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, IContactLog log)
        {
            return CompositeBuilder.Build<IContactLogContainer>(CompanyFile, objectSetVersions, new ContactLogContainer { ContactLog = log }, false, out _);
        }
    }
}
