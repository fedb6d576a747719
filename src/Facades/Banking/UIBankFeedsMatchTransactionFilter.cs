/*
 * Holds the user's choices for matching bank feed transactions and turns them into a filter object
 * for the API. The account and transaction-type setters raise a change notification only when the
 * value actually changes, while the dates notify nothing. InitialiseSelectedBankFeedAccount sets
 * the account without going through the setter.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    using System;
    using Base;

    using VALNEVIK.Huxley.API.Banking;
    using VALNEVIK.Huxley.API.BankFeeds;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Interfaces;

    public class UIBankFeedsMatchTransactionFilter : UIObject<IUIBankFeedsMatchTransactionFilter>
    {
        private UIAccountLookup _selectedBankFeedAccount;
        private BankFeedMatchTransactionFilterType _selectedTransactionType;
        public UIBankFeedsMatchTransactionFilter()
        {
        }

        public UIAccountLookup SelectedBankFeedAccount
        {
            get
            {
                return _selectedBankFeedAccount;
            }
            set
            {
                // Same reference means no change, so no notification is raised.
                if (_selectedBankFeedAccount == value)
                {
                    return;
                }

                _selectedBankFeedAccount = value;
                InvokeUIPropertyChanged("SelectedBankFeedAccount");
            }
        }

        public BankFeedMatchTransactionFilterType SelectedTransactionType
        {
            get
            {
                return _selectedTransactionType;
            }
            set
            {
                if (_selectedTransactionType == value)
                {
                    return;
                }

                _selectedTransactionType = value;
                InvokeUIPropertyChanged("SelectedTransactionType");
            }
        }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public IBankFeedsMatchTransactionFilter ConvertToDTO()
        {
            var filter = new BankFeedsMatchTransactionFilterDTO
            {
                AccountId = SelectedBankFeedAccount == null ? (int?)null : SelectedBankFeedAccount.Id, 
                SelectedTransactionType = SelectedTransactionType
            };

            // Dates are copied only for narrowed types; with All they are left unset whatever
            // StartDate and EndDate hold.
            if (SelectedTransactionType != BankFeedMatchTransactionFilterType.All)
            {
                filter.StartDate = StartDate;
                filter.EndDate = EndDate;
            }

            return filter;
        }

        public void InitialiseSelectedBankFeedAccount(UIAccountLookup account)
        {
            // Writes the backing field directly with notifications suppressed, then raises a
            // single OnPropertyChanged for the account once suppression is lifted.
            SuppressUIPropertyChanged = true;

            _selectedBankFeedAccount = account;

            SuppressUIPropertyChanged = false;

            OnPropertyChanged("SelectedBankFeedAccount");
        }
    }
}
