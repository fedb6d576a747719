// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IAccountBudgetContainerService : IObjectContainerService<IAccountBudgetContainer>
    {
        ICompositeObject<IAccountBudgetContainer> GetBalanceSheetContainer(IEnumerable<IObjectSetVersion> objectSetVersions, int fromYear, int fromMonth, int toYear, int toMonth);
        ICompositeObject<IAccountBudgetContainer> GetProfitAndLossContainer(IEnumerable<IObjectSetVersion> objectSetVersions, int fromYear, int fromMonth, int toYear, int toMonth);
    }
}
