// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class AccountBudgetContainer : IAccountBudgetContainer
    {
        public IList<IAccountBudget> Budgets { get; set; } = new List<IAccountBudget>();
        public IList<IAccountsSummary> Accounts { get; set; } = new List<IAccountsSummary>();
    }
}
