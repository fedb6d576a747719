namespace VALNEVIK.Huxley.UI.Model.Facades.CashTransactions
{
    using System;

    using VALNEVIK.Huxley.UI.API;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Framework.Attributes;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Model.Facades.Jobs;

    using Core = VALNEVIK.Huxley.API;
    using CoreEntities = VALNEVIK.Huxley.API.Entities;
    using CoreServices = VALNEVIK.Huxley.API.Services;

    /// <summary>
    /// Equality uses the line's current field values, so changing a field also changes its equality
    /// and hash.
    /// </summary>
    public class UIJournalTransactionLine : UIEntity<CoreEntities.IJournalLine>, IEquatable<UIJournalTransactionLine>
    {
        /// <summary>
        ///     The account affected by this journal line.
        /// </summary>
        private UIAccount _account;

        /// <summary>
        ///     The job referenced by this journal line.
        /// </summary>
        private UIJob _job;

        /// <summary>
        ///     The journal parent that contains this line.
        /// </summary>
        private UIJournalTransaction _journalParent;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIJournalTransactionLine"/> class.
        /// </summary>
        /// <param name="journalLine">The journal line.</param>
        public UIJournalTransactionLine(CoreEntities.IJournalLine journalLine)
            : base(journalLine)
        {
            // A new line always starts with the cleared check box off, whatever the stored Cleared
            // value is.
            this.ClearedCheckState = false;
        }


        /// <summary>
        ///     Gets or sets the account affected by the journal line.
        /// </summary>
        [BusinessEntityPropertyMapping("AccountId")]
        public UIAccount Account
        {
            get
            {
                // The account is built from AccountId once and cached. A null result is not
                // cached, so the build runs again on each read.
                if (this._account == null)
                {
                    this._account = this.BuildUIObject<CoreServices.Entities.IAccountService, CoreEntities.IAccount, UIAccount>(this.BusinessObject.AccountId);
                }

                return this._account;
            }

            set
            {
                // Keeps the cached wrapper and the business AccountId in step. Assigning null also
                // clears the stored id.
                this._account = value;
                if (value != null)
                {
                    this.BusinessObject.AccountId = value.Id;
                }
                else
                {
                    this.BusinessObject.AccountId = null;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the description of the journal line.
        /// </summary>
        [BusinessEntityPropertyMapping("Description")]
        public string Description
        {
            get { return this.BusinessObject.Description; }
            set { this.BusinessObject.Description = value; }
        }

        /// <summary>
        ///     Gets or sets the job referenced in this journal line.
        /// </summary>
        [BusinessEntityPropertyMapping("JobId")]
        public UIJob Job
        {
            get
            {
                if (this._job == null)
                {
                    // Same caching rule as Account, applied to JobId.
                    this._job = this.BuildUIObject<CoreServices.Entities.IJobService, CoreEntities.IJob, UIJob>(this.BusinessObject.JobId);
                }

                return this._job;
            }

            set
            {
                this._job = value;

                if (value != null)
                {
                    this.BusinessObject.JobId = value.Id;
                }
                else
                {
                    this.BusinessObject.JobId = null;
                }
            }
        }

        [BusinessEntityPropertyMapping("Amount")]
        [MultiCurrencyAmountMapping("Amount")]
        public decimal Amount
        {
            get
            {
                // Goes through AmountMutable, which builds a wrapper on every read and write.
                return this.AmountMutable.Value;
            }
            set
            {
                this.AmountMutable.Value = value;
            }
        }

        public IUIMutableAmount AmountMutable
        {
            get
            {
                return this.BuildUIObject<VALNEVIK.Huxley.API.Core.IMutableAmount, UIMutableAmount>(BusinessObject.Amount);
            }
        }

        [BusinessEntityPropertyMapping("AmountForeign")]
        [MultiCurrencyAmountMapping("AmountForeign")]
        public decimal AmountForeign
        {
            get { return this.BusinessObject.AmountForeign; }
            set { this.BusinessObject.AmountForeign = value; }
        }

        /// <summary>
        ///     Gets or sets whether this line is a debit or credit.
        /// </summary>
        [BusinessEntityPropertyMapping("IsCredit")]
        public bool IsCredit
        {
            get { return this.BusinessObject.IsCredit; }
            set { this.BusinessObject.IsCredit = value; }
        }

        /// <summary>
        ///     Gets the journal parent that owns this line.
        /// </summary>
        [BusinessEntityPropertyMapping("JournalParent")]
        public UIJournalTransaction JournalParent
        {
            get
            {
                // A line with no parent returns null here. The parent id and date properties below
                // do not make this check.
                if (this.BusinessObject.JournalParent != null)
                {
                    if (this._journalParent == null)
                    {
                        this._journalParent = this.BuildUIObject<CoreEntities.IJournalTransaction, UIJournalTransaction>(this.BusinessObject.JournalParent);
                    }

                    return this._journalParent;
                }

                return null;
            }
        }

        /// <summary>
        /// Return the journal parent event identifier
        /// </summary>
        public string JournalParentEventIdentifier
        {
            get
            {
                if (this.JournalParent != null && this.JournalParent.EventIdentifier != null)
                    return this.JournalParent.EventIdentifier;

                return string.Empty;
            }
        }

        /// <summary>
        /// Return the journal parent bus event id
        /// </summary>
        public Int32? JournalParentBusinessEventId
        {
            // Throws NullReferenceException when the line has no journal parent.
            get { return this.BusinessObject.JournalParent.BusinessEventId; }
        }

        /// <summary>
        /// Return the journal parent date occurred
        /// </summary>
        public DateTime? JournalParentDateOccurred
        {
            get { return this.BusinessObject.JournalParent.DateOccurred; }
        }

        /// <summary>
        /// Return the journal parent balance amount
        /// </summary>
        public IUIAmount Balance
        {
            get
            {
                // Uses the parent's balance, and is null when the line has no journal parent.
                if (this.BusinessObject.JournalParent == null)
                {
                    return null;
                }

                return this.BuildUIObject<VALNEVIK.Huxley.API.Core.IAmount, UIAmount>(this.BusinessObject.JournalParent.Balance);
            }

        }

        /// <summary>
        ///     Gets or sets whether this line is cleared.
        /// </summary>
        [BusinessEntityPropertyMapping("Cleared")]
        public bool Cleared
        {
            get { return this.BusinessObject.Cleared; }
            set { this.BusinessObject.Cleared = value; }
        }

        /// <summary>
        ///     Gets or sets the date this line was reconciled.
        /// </summary>
        [BusinessEntityPropertyMapping("ReconciledDate")]
        public DateTime? ReconciledDate
        {
            get { return this.BusinessObject.ReconciledDate; }
            set { this.BusinessObject.ReconciledDate = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [cleared check state].
        /// </summary>        
        public bool ClearedCheckState { get; set; }

        public decimal? WithdrawalAmount { get; set; }

        public decimal? DepositAmount { get; set; }

        public decimal? WithdrawalAmountForeign { get; set; }

        public decimal? DepositAmountForeign { get; set; }

        public bool IsForeignCurrency
        {
            // Reading this can trigger the lazy account lookup. A line without an account counts
            // as local currency.
            get { return this.Account != null ? this.Account.ForeignCurrencyId.HasValue : false; }
        }

        public bool Equals(UIJournalTransactionLine other)
        {
            // Compares the foreign amount for foreign-currency lines and the local amount
            // otherwise. GetHashCode uses the same choice so that equal lines get equal hashes.
            return other != null
                && Id == other.Id
                && ((Account == null && other.Account == null) || (Account != null && other.Account != null && Account.Id == other.Account.Id))
                && ((Balance == null && other.Balance == null) || (Balance != null && other.Balance != null && Balance.Value == other.Balance.Value))
                && Description == other.Description
                && (IsForeignCurrency ? AmountForeign == other.AmountForeign : Amount == other.Amount)
                && IsCredit == other.IsCredit
                && Cleared == other.Cleared
                && ClearedCheckState == other.ClearedCheckState
                && ReconciledDate == other.ReconciledDate
                && WithdrawalAmount == other.WithdrawalAmount
                && DepositAmount == other.DepositAmount
                && WithdrawalAmountForeign == other.WithdrawalAmountForeign
                && DepositAmountForeign == other.DepositAmountForeign;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a UIJournalTransactionLine, including null, compares as not
            // equal.
            return Equals(obj as UIJournalTransactionLine);
        }

        public override int GetHashCode()
        {
            // The hash is built from mutable fields, so a line must not be edited while it is a
            // key in a hashed collection.
            return
                Id.GetHashCode()
                ^ (Account != null ? Account.Id.GetHashCode() : 0)
                ^ (Balance != null ? Balance.Value.GetHashCode() : 0)
                ^ (Description != null ? Description.GetHashCode() : 0)
                ^ (IsForeignCurrency ? AmountForeign.GetHashCode() : Amount.GetHashCode())
                ^ IsCredit.GetHashCode()
                ^ Cleared.GetHashCode()
                ^ ClearedCheckState.GetHashCode()
                ^ (ReconciledDate.HasValue ? ReconciledDate.GetHashCode() : 0)
                ^ (WithdrawalAmount.HasValue ? WithdrawalAmount.GetHashCode() : 0)
                ^ (DepositAmount.HasValue ? DepositAmount.GetHashCode() : 0)
                ^ (WithdrawalAmountForeign.HasValue ? WithdrawalAmountForeign.GetHashCode() : 0)
                ^ (DepositAmountForeign.HasValue ? DepositAmountForeign.GetHashCode() : 0);
        }
    }
}
