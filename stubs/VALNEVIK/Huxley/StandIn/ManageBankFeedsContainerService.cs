// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The provider's bank feed accounts and the ledger accounts they are linked to. Saving a
    /// feed left without a ledger account creates a bank account named after it and links that.
    /// </summary>
    public class ManageBankFeedsContainerService : StandInService, IManageBankFeedsContainerService
    {
        public ManageBankFeedsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IManageBankFeedsContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IManageBankFeedsContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new ManageBankFeedsContainer { BankFeedAccounts = BankFeedProvider.Accounts(Data).ToList() };
            return CompositeBuilder.Build<IManageBankFeedsContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public ICompositeObject<IManageBankFeedsContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public bool ProcessContainer(IManageBankFeedsContainer container, out IEnumerable<IValidationResult> validationResults, out IEnumerable<IBankFeedAccount> bankFeedAccounts)
        {
            // Two feeds may not share one ledger account.
            var results = container.BankFeedAccounts
                .Where(a => a.AccountId.HasValue)
                .GroupBy(a => a.AccountId)
                .Where(g => g.Count() > 1)
                .SelectMany(g => g.Skip(1))
                .Select(a => ValidationFinding.Error(a, nameof(IBankFeedAccount.AccountId), RuleCode.LedgerAccountAlreadyLinked))
                .ToList();
            validationResults = results;
            if (results.Any())
            {
                bankFeedAccounts = container.BankFeedAccounts;
                return false;
            }
            ProcessContainer(container, out bankFeedAccounts);
            return true;
        }

        public void ProcessContainer(IManageBankFeedsContainer container, out IEnumerable<IBankFeedAccount> bankFeedAccounts)
        {
            foreach (var feed in container.BankFeedAccounts)
            {
                var accountId = feed.AccountId ?? NewBankAccount(feed.BankAccountName);
                Data.Save(SetType.BankFeedAccount, Record.Create<IBankFeedAccount>(new Dictionary<string, object>
                {
                    { "Id", feed.Id },
                    { nameof(IBankFeedAccount.AccountId), accountId },
                }));
            }
            bankFeedAccounts = BankFeedProvider.Accounts(Data).ToList();
        }

        public bool ProcessContainer(IManageBankFeedsContainer container, out IEnumerable<IValidationResult> warnings)
        {
            return ProcessContainer(container, out warnings, out _);
        }

        public void ProcessContainer(IManageBankFeedsContainer container)
        {
            ProcessContainer(container, out IEnumerable<IBankFeedAccount> _);
        }

        /// <summary>
        /// Unlinks the feed from its ledger account.
        /// </summary>
        public void DeleteBankFeedAccount(IBankFeedAccount bankFeedAccount)
        {
            Data.Delete(SetType.BankFeedAccount, bankFeedAccount.Id);
        }

        /// <summary>
        /// A new postable bank account under the first header of the assets, numbered after the
        /// highest asset account.
        /// </summary>
        private int NewBankAccount(string name)
        {
            var accounts = Data.List<IAccount>(SetType.AccountSet).ToList();
            var assets = accounts.Where(a => a.Identifier.StartsWith("1-")).ToList();
            var next = assets.Max(a => int.Parse(a.Identifier.Substring(2))) + 1;
            return Data.Save(SetType.AccountSet, Record.Create<IAccount>(new Dictionary<string, object>
            {
                { nameof(IAccount.Identifier), "1-" + next.ToString("0000") },
                { nameof(IAccount.AccountName), name },
                { nameof(IAccount.ParentAccountId), assets.FirstOrDefault(a => a.IsHeader)?.Id },
                { nameof(IAccount.IsPostable), true },
                { nameof(IAccount.IsVisible), true },
                { nameof(IAccount.Level), 2 },
            }));
        }
    }
}
