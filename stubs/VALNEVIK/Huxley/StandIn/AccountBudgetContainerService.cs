// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Budgets by month for the balance sheet or the profit and loss accounts: the accounts (headers
    /// too) and one row a postable account a month in the range, holding the amount stored on the
    /// account for that month.
    /// </summary>
    public class AccountBudgetContainerService : AccountsContainerService<IAccountBudgetContainer>, IAccountBudgetContainerService
    {
        public AccountBudgetContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IAccountBudgetContainer Load(int? id)
        {
            return new AccountBudgetContainer();
        }

        public ICompositeObject<IAccountBudgetContainer> GetBalanceSheetContainer(IEnumerable<IObjectSetVersion> objectSetVersions, int fromYear, int fromMonth, int toYear, int toMonth)
        {
            return Compose(objectSetVersions, Budgets(a => a.IsBalanceSheetAccount, fromYear, fromMonth, toYear, toMonth));
        }

        public ICompositeObject<IAccountBudgetContainer> GetProfitAndLossContainer(IEnumerable<IObjectSetVersion> objectSetVersions, int fromYear, int fromMonth, int toYear, int toMonth)
        {
            return Compose(objectSetVersions, Budgets(a => a.IsProfitAndLossAccount, fromYear, fromMonth, toYear, toMonth));
        }

        private IAccountBudgetContainer Budgets(System.Func<IAccount, bool> include, int fromYear, int fromMonth, int toYear, int toMonth)
        {
            var container = new AccountBudgetContainer();
            var accounts = Data.List<IAccount>(SetType.AccountSet).Where(include).OrderBy(a => a.Identifier).ToList();
            foreach (var account in accounts)
            {
                container.Accounts.Add(Record.Project<IAccountsSummary>(account));
            }
            foreach (var account in accounts.Where(a => !a.IsHeader))
            {
                var stored = Record.Get<IDictionary<string, decimal>>(account, "Budgets");
                for (int year = fromYear, month = fromMonth; year < toYear || (year == toYear && month <= toMonth); month = month == 12 ? 1 : month + 1, year = month == 1 ? year + 1 : year)
                {
                    decimal amount = 0;
                    stored?.TryGetValue(year + "-" + month, out amount);
                    container.Budgets.Add(Record.Create<IAccountBudget>(new Dictionary<string, object>
                    {
                        { nameof(IAccountBudget.AccountId), account.Id },
                        { nameof(IAccountBudget.Year), year },
                        { nameof(IAccountBudget.Month), month },
                        { nameof(IAccountBudget.Amount), amount },
                    }));
                }
            }
            return container;
        }
    }
}
