/*
 * Wraps a bank feed account for the UI, exposing its bank fields and letting the user pick a
 * ledger account through a lookup built on first read. The account id held at construction is kept
 * apart from the live selection, so Status, ViewThisFeed and UnassociatedAccount compare what was
 * saved with what is now chosen. Validation adds a ledger check to the base results and needs
 * SetFullBankFeedAccountList called first to detect a ledger used by another feed.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    using System.Collections.Generic;
    using System.Linq;

    using VALNEVIK.Huxley.API.BankFeeds;
    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.API.Exceptions;
    using VALNEVIK.Huxley.UI.Framework.BusinessRules;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Resources;

    public class UIBankFeedAccount : UIEntity<IBankFeedAccount>
    {
        /// <summary>
        /// Snapshot of AccountId at construction; the Account setter changes
        /// BusinessObject.AccountId but never this, so it marks the saved association.
        /// </summary>
        private readonly int? _savedAccountId;

        private UIAccountLookup _account;

        /// <summary>
        /// Fallback display names keyed by bank code, used by BankName only when the bank has no
        /// name of its own.
        /// </summary>
        private readonly Dictionary<string, string> _bigFour = new Dictionary<string, string>
        {
            { "CBA", "Commonwealth Bank" },
            { "NAB", "National Australia Bank" },
            { "ANZ", "ANZ Banking Group" },
            { "WBC", "Westpac Banking Corporation" }
        };

        /// <summary>
        /// Other feed accounts for the duplicate-ledger check; while empty, no duplicate error can
        /// arise.
        /// </summary>
        private readonly List<IBankFeedAccount> _allBfAccounts = new List<IBankFeedAccount>();

        public UIBankFeedAccount(IBankFeedAccount bankFeedAccount)
            : base(bankFeedAccount)
        {
            _savedAccountId = bankFeedAccount.AccountId;
        }

        public string BankName
        {
            get
            {
                if (BusinessObject.BankValueObject == null)
                {
                    return string.Empty;
                }

                if (!string.IsNullOrWhiteSpace(BusinessObject.BankValueObject.Name))
                {
                    return BusinessObject.BankValueObject.Name;
                }

                // Name is blank, so map the code: Code "NAB" gives "National Australia Bank",
                // while an unmapped code such as "XYZ" leaves txt null and the code itself is
                // returned.
                string txt;
                _bigFour.TryGetValue(BusinessObject.BankValueObject.Code, out txt);

                return string.IsNullOrWhiteSpace(txt) ? BusinessObject.BankValueObject.Code : txt;
            }
        }

        public string BankAccountName
        {
            get { return BusinessObject.BankAccountName; }
        }

        public string BankNumber
        {
            get { return BusinessObject.BankNumber; }
        }

        public string BankAccountNumber
        {
            get { return BusinessObject.BankAccountNumber; }
        }

        public string AccountName
        {
            get { return _account != null ? _account.AccountName : string.Empty; }
        }

        [BusinessEntityPropertyMapping("AccountId")]
        public UIAccountLookup Account
        {
            // Built from AccountId on first read and cached; the setter keeps cache and AccountId
            // in step, and null clears the id.
            get { return _account ?? (_account = BuildLookup<UIAccountLookup, IAccountLookup>(BusinessObject.AccountId)); }
            set
            {
                _account = value;
                BusinessObject.AccountId = value == null ? (int?)null : value.Id;
            }
        }

        public string BankAccountType
        {
            get { return BusinessObject.BankAccountType; }
        }

        public string Status
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(BusinessObject.RegistrationStatus))
                {
                    return BusinessObject.RegistrationStatus;
                }

                // With no registration status, the text reflects only whether an account was
                // linked at construction, not the current selection.
                return SavedAccountValue ? Languages.ManageBankFeeds_Associated : Languages.ManageBankFeeds_NotAssociated;
            }
        }

        public string ViewThisFeed
        {
            get
            {
                return SavedAccountValue && Account != null && _savedAccountId == Account.Id
                    ? Languages.ManageBankFeeds_ViewThisFeed
                    : string.Empty;
            }
        }

        public bool SavedAccountValue
        {
            get { return _savedAccountId.HasValue; }
        }

        public bool UnassociatedAccount
        {
            // True when an account was saved but the selection now differs or is empty; saved 5
            // and selected 7 gives true here and an empty ViewThisFeed.
            get { return _savedAccountId.HasValue && !(Account != null && _savedAccountId == Account.Id); }
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var uiResults = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();
            if (BusinessObject.AccountId.HasValue)
            {
                var accountId = Account.Id;
                // Error when another feed already uses the chosen ledger; this feed is excluded
                // from the list, so its own id never matches.
                if (_allBfAccounts.Any(a => a.AccountId == accountId))
                {
                    uiResults.Add(new UIValidationResult(this, "Account", Severity.Error, UIValidationCode.BankFeedsSelectedLedgerConnected, null, UIViewType.None));
                }
            }
            else
            {
                uiResults.Add(new UIValidationResult(this, "Account", Severity.Warning, UIValidationCode.BankFeedsNewLedgerCreatedAndLinkedToBankFeed, null, UIViewType.None));
            }

            return uiResults;
        }

        public void SetFullBankFeedAccountList(IEnumerable<IBankFeedAccount> allBfAccounts)
        {
            _allBfAccounts.Clear();
            // Reference comparison drops this feed's own business object so it cannot clash with
            // itself.
            _allBfAccounts.AddRange(allBfAccounts.Where(a => a != BusinessObject));
        }
    }
}
