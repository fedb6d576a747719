// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IAccountBudgetContainer : IObjectContainer
    {
        IList<IAccountBudget> Budgets { get; }
        IList<IAccountsSummary> Accounts { get; }
    }
}
