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
    /// Loads a stored card, or a new one of a type, and saves a card after checking the card rules.
    /// </summary>
    public class CardContainerService : StandInService, ICardContainerService
    {
        public CardContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// There is no card without an id or a type.
        /// </summary>
        public ICompositeObject<ICardContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return null;
        }

        public ICompositeObject<ICardContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var card = Data.Get<ICard>(CardService.Cards, id);
            return card == null ? null : Composite(objectSetVersions, card);
        }

        public ICompositeObject<ICardContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainerByType(objectSetVersions, CardType.Customer);
        }

        /// <summary>
        /// The stored card with the id, when it is of the type.
        /// </summary>
        public ICompositeObject<ICardContainer> GetContainerObjectByType(IEnumerable<IObjectSetVersion> objectSetVersions, CardType cardType, int id)
        {
            var card = Data.Get<ICard>(CardService.Cards, id);
            return card == null || card.Type != cardType ? null : Composite(objectSetVersions, card);
        }

        public ICompositeObject<ICardContainer> GetCompositeObjectNewContainerByType(IEnumerable<IObjectSetVersion> objectSetVersions, CardType cardType)
        {
            return Composite(objectSetVersions, CardService.NewCard(cardType));
        }

        /// <summary>
        /// The employee's stored payroll details, or new ones for the card as the payroll details
        /// service makes them.
        /// </summary>
        public IEmployeePayrollDetails GetEmployeePayrollDetails(int id)
        {
            var details = Data.Find<IEmployeePayrollDetails>(SetType.EmployeePayrollDetailsItem, d => Record.Get<int>(d, "CardId") == id);
            if (details == null)
            {
                details = new EmployeePayrollDetailsService(CompanyFile).GetNewItem();
                Record.Set(details, "CardId", id);
            }
            return details;
        }

        /// <summary>
        /// The number of documents attached (under the key, e.g. "CardUID") or linked to each card.
        /// </summary>
        public Dictionary<string, int> GetCount(string fieldName, List<string> values)
        {
            return InTrayContainerService.CountDocuments(Data, fieldName, values);
        }

        public bool ProcessContainer(ICardContainer container, out IEnumerable<IValidationResult> warnings, out int savedCardId)
        {
            warnings = CardRules.Validate(container.Card);
            savedCardId = warnings.Any() ? 0 : Save(container);
            return savedCardId != 0;
        }

        /// <summary>
        /// Saves when nothing breaks a rule; otherwise nothing is stored and the id is 0.
        /// </summary>
        public void ProcessContainer(ICardContainer container, out int savedCardId)
        {
            savedCardId = CardRules.Validate(container.Card).Any() ? 0 : Save(container);
        }

        public bool ProcessContainer(ICardContainer container, out IEnumerable<IValidationResult> warnings)
        {
            return ProcessContainer(container, out warnings, out _);
        }

        public void ProcessContainer(ICardContainer container)
        {
            ProcessContainer(container, out int _);
        }

        private int Save(ICardContainer container)
        {
            var id = Data.Save(CardService.Cards, container.Card);
            if (container.EmployeePayrollDetails != null)
            {
                Record.Set(container.EmployeePayrollDetails, "CardId", id);
                Record.Set(container.EmployeePayrollDetails, "Id", Data.Save(SetType.EmployeePayrollDetailsItem, container.EmployeePayrollDetails));
            }
            return id;
        }

        private ICompositeObject<ICardContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, ICard card)
        {
            return CompositeBuilder.Build<ICardContainer>(CompanyFile, objectSetVersions, new CardContainer { Card = card }, false, out _);
        }
    }
}
