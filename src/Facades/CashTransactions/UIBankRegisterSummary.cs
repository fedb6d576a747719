namespace VALNEVIK.Huxley.UI.Model.Facades.CashTransactions
{
    using System;
    using System.Collections.Generic;
    using Core = VALNEVIK.Huxley.API;
    using CoreEntities = VALNEVIK.Huxley.API.Entities;
    using Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Framework;
    using VALNEVIK.Huxley.UI.Framework.Model;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Model.Facades.Events;
    using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
    using VALNEVIK.Huxley.UI.Model.Interfaces;
    using VALNEVIK.Huxley.UI.API;

    /// <summary>
    ///     Represents an action frame wrapper for <see cref="IBankRegisterSummary"/>.
    /// </summary>
    public class UIBankRegisterSummary : UIObject<IBankRegisterSummary>, IUIBankRegisterSummary
    {
        /// <summary>
        /// This is view state only and is never written back to the business object.
        /// </summary>
        private bool _depositCheckState;

        /// <summary>
        /// Set by the caller; this wrapper never derives it from the business object.
        /// </summary>
        private decimal _diff;

        private decimal _balanceAsTransaction;


        /// <summary>
        /// Initializes a new instance of the <see cref="UIBankRegisterSummary"/> class.
        /// </summary>
        /// <param name="pObj">The p obj.</param>
        public UIBankRegisterSummary(IBankRegisterSummary pObj)
        {
            this.InjectBusinessObject(pObj);
        }

        /// <summary>
        /// Gets or sets the deposit check state.
        /// </summary>
        /// <value>The deposit check state.</value>
        public bool DepositCheckState
        {
            get
            {
                return this._depositCheckState;
            }

            set
            {
                this._depositCheckState = value;
            }
        }

        /// <summary>
        /// Gets or sets my property.
        /// </summary>
        /// <value>My property.</value>
        public int MyProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the type of the journal.
        /// </summary>
        /// <value>The type of the journal.</value>
        public Core.SourceJournalType JournalType
        {
            get
            {
                return this.BusinessObject.SourceJournal;
            }
        }

        /// <summary>
        /// Gets the withdrawal amount.
        /// </summary>
        /// <value>The withdrawal amount.</value>
        public string WithdrawalAmount
        {
            get
            {
                // The VOID check runs first so that a nonzero withdrawal below can still replace
                // it. For example, a cash expense with a null withdrawal and a zero deposit shows
                // "VOID".
                string text = string.Empty;
                switch (this.BusinessObject.SourceJournal)
                {
                    // VOID applies only to cash expense lines where both amounts are null or zero.
                    // Every other journal type shows an empty string in that case.
                    case Core.SourceJournalType.CashExpense:
                        if (this.BusinessObject.Withdrawal.GetValueOrDefault(0m) == 0m && this.BusinessObject.Deposit.GetValueOrDefault(0m) == 0m)
                        {
                            text = "VOID";
                        }
                        break;
                }

                // A withdrawal that is null or zero leaves the current text in place, either empty
                // or VOID. For example, 12.5 is formatted with the current culture's currency
                // format, such as "$12.50" under a US culture.
                if (this.BusinessObject.Withdrawal.HasValue)
                {
                    if (this.BusinessObject.Withdrawal.Value != 0)
                    {
                        text = this.BusinessObject.Withdrawal.Value.ToString("c2");
                    }
                }

                return text;
            }
        }

        /// <summary>
        /// Gets the deposit amount.
        /// </summary>
        /// <value>The deposit amount.</value>
        public string DepositAmount
        {
            get
            {
                string text = string.Empty;

                //void transaction.
                switch (this.BusinessObject.SourceJournal)
                {
                    // Mirrors WithdrawalAmount, but VOID appears on the deposit side only for cash
                    // receipt lines.
                    case Core.SourceJournalType.CashReceipt:
                        if (this.BusinessObject.Withdrawal.GetValueOrDefault(0m) == 0m && this.BusinessObject.Deposit.GetValueOrDefault(0m) == 0m)
                        {
                            text = "VOID";
                        }
                        break;
                }
                // A nonzero deposit always replaces any VOID text set above.
                if (this.BusinessObject.Deposit.HasValue)
                {
                    if (this.BusinessObject.Deposit.Value != 0)
                    {
                        text = this.BusinessObject.Deposit.Value.ToString("c2");
                    }
                }
                return text;

            }
        }

        /// <summary>
        /// Gets or sets the diff.
        /// </summary>
        /// <value>The diff.</value>
        public decimal Diff
        {
            get
            {
                return this._diff;
            }
            set
            {
                this._diff = value;
            }
        }

        /// <summary>
        /// Gets the account text.
        /// </summary>
        /// <value>The account text.</value>
        public string AccountText
        {
            get
            {
                // The split check comes first, so a split line shows "Split" even when names are
                // preferred.
                if (this.IsSplitAccount)
                {
                    return "Split";
                }
                // When this flag is false, the account number text is shown.
                if (this.UseNameInsteadOfNumber)
                {
                    return this.BusinessObject.AccountName;
                }
                return this.BusinessObject.Account;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use name instead of number].
        /// </summary>
        /// <value><c>true</c> if [use name instead of number]; otherwise, <c>false</c>.</value>
        public bool UseNameInsteadOfNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the balance as at transaction.
        /// </summary>
        /// <value>The balance as at transaction.</value>
        public decimal BalanceAsAtTransaction
        {
            get
            {
                // Holds whatever the caller assigned; it is not read from the business Balance
                // property.
                return this._balanceAsTransaction;
            }
            set
            {
                this._balanceAsTransaction = value;
            }
        }

        /// <summary>
        /// Gets the name of the payee.
        /// </summary>
        /// <value>The name of the payee.</value>
        public string PayeeText
        {
            get
            {
                // Each null check guards the next step. The payee is shown only when the
                // preference exists, is switched on and the payee is not empty. In every other
                // case the memo is shown, even if it is null.
                if ((this.Context != null) && (this.Context.CompanyPreferences != null) && this.Context.CompanyPreferences.DisplayPayee && !string.IsNullOrEmpty(this.BusinessObject.Payee))
                {
                    return this.BusinessObject.Payee;
                }
                return this.BusinessObject.Memo;
            }
        }

        public string Source
        {
            get
            {
                // Each source journal type maps to a two-letter register code. Any type not listed
                // here, including ones added later, shows an empty string.
                switch (this.BusinessObject.SourceJournal)
                {
                    case Core.SourceJournalType.General:
                        return "GJ";
                    case Core.SourceJournalType.Sales:
                        return "SJ";
                    case Core.SourceJournalType.Purchases:
                        return "PJ";
                    case Core.SourceJournalType.CashExpense:
                        return "CD";
                    case Core.SourceJournalType.CashReceipt:
                        return "CR";
                    case Core.SourceJournalType.Inventory:
                        return "IJ";
                    default:
                        {
                            return string.Empty;
                        }
                }
            }
        }

        /// <summary>
        /// Gets the event identifier.
        /// </summary>
        /// <value>The event identifier.</value>
        public string EventId
        {
            get
            {
                return this.BusinessObject.EventIdentifier;
            }
        }

        /// <summary>
        /// Gets the date transaction occured.
        /// </summary>
        /// <value>The date transaction occured.</value>
        public DateTime DateOccurred
        {
            get
            {
                return this.BusinessObject.Date;
            }
        }

        /// <summary>
        /// A plain flag set by the caller; nothing in this class fills it in.
        /// </summary>
        public bool HasAttachment
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets the withdrawal amount applied to this account.
        /// </summary>        
        public Decimal? Withdrawal
        {
            get
            {
                return this.BusinessObject.Withdrawal;
            }
        }

        /// <summary>
        ///     Gets the deposit amount applied to this account.
        /// </summary>        
        public Decimal? Deposit
        {
            get
            {
                return this.BusinessObject.Deposit;
            }
        }

        /// <summary>
        ///     Gets the balance of this account as at this transaction.
        /// </summary>        
        public Decimal? Balance
        {
            get
            {
                return this.BusinessObject.Balance;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the transaction is split account transaction.
        /// </summary>
        public bool IsSplitAccount
        {
            get
            {
                return this.BusinessObject.IsSplitAccount;
            }
        }

    }
}
