/*
 * Wraps an account summary record for the account setup wizard so the UI can bind to it. Most
 * values are read straight through from the wrapped record; display strings are derived from its
 * level, type and subtype. The opening balance is kept as a local copy, so the user can edit it
 * and the wizard can later ask whether it differs from the record.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.EasySetupAssistant
{
    public class UIAccountWizardSummary : UIObject<IAccountWizardSummary>
    {
        public UIAccountWizardSummary(IAccountWizardSummary account)
            : base(account)
        {
        }

        public int Id => BusinessObject.Id;

        public string AccountName => BusinessObject.AccountName;

        public SubAccountType SubType => BusinessObject.SubType;

        public AccountType AcctType => BusinessObject.AcctType;

        public bool IsHeaderAccount => BusinessObject.IsHeaderAccount;

        public string TaxCode => BusinessObject.TaxCode;

        public bool IsLinked => BusinessObject.IsLinked;

        public string LinkedTaxCodeCode => BusinessObject.TaxCode;

        public bool IsInactiveAccount => BusinessObject.IsInactiveAccount;

        public int Level => BusinessObject.Level;

        public bool IsForeignCurrency => BusinessObject.IsForeignCurrency;

        /// <summary>
        /// The indent comes from the account's Level, so deeper accounts in the hierarchy show
        /// further indented in the list.
        /// </summary>
        public string PaddedAccountName => Huxley.UI.Model.Facades.Accounts.UIAccountFormatter.PaddedAccountName(Level, BusinessObject.AccountName);

        public string PaddedAccountNumber => Huxley.UI.Model.Facades.Accounts.UIAccountFormatter.PaddedAccountNumber(AcctType, Level, BusinessObject.Identifier);

        /// <summary>
        /// Header accounts show the localised text of their account type, and other accounts that
        /// of their subtype; both use the product profile of the current context.
        /// </summary>
        public string GroupedAccountTypeText => IsHeaderAccount ? this.AcctType.GetLocalisedText(this.Context.ProductProfile) : this.SubType.GetLocalisedText(this.Context.ProductProfile);
        /// <summary>
        /// Gives a fixed single character when the account is linked and an empty string otherwise,
        /// so a column can show a mark only on linked rows.
        /// </summary>
        public string IsLinkedText => IsLinked ? "ü" : string.Empty;

        /// <summary>
        /// Null until the balance is first read or set; a value here means the facade holds its own
        /// copy, separate from the business object.
        /// </summary>
        private decimal? _currentYearOpeningBalance;
        /// <summary>
        /// The first read copies the value from the business object, and later reads return the
        /// copy. The setter changes only the copy and never writes to the business object.
        /// </summary>
        public decimal CurrentYearOpeningBalance
        {
            get
            {
                if (!_currentYearOpeningBalance.HasValue)
                    _currentYearOpeningBalance = this.BusinessObject.CurrentYearOpeningBalance;

                return _currentYearOpeningBalance.Value;
            }
            set { _currentYearOpeningBalance = value; }
        }

        /// <summary>
        /// Stays false until the balance has been read or set, because only then does the local
        /// copy exist. For example, with a record balance of 100, setting 150 makes this true, and
        /// setting 100 again makes it false.
        /// </summary>
        public bool isOpeningBalanceChanged
        {
            get
            {
              return _currentYearOpeningBalance.HasValue && (_currentYearOpeningBalance != this.BusinessObject.CurrentYearOpeningBalance);
            }
        }
    }
}
