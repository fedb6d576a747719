/*
 * Presents one journal line of a reconcile transaction summary to the UI, reading most values
 * straight from the wrapped business object. The account facade is built on first read and cached,
 * and IsForeignCurrency, Equals and GetHashCode all depend on it. Amounts are split into
 * withdrawal and deposit columns by the IsCredit flag, in both home and foreign currency.
 * ClearedCheckState is UI-only state that starts false and takes part in equality and hashing
 * alongside the read-only values.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIReconcileTransactionJournalLineSummary : UIObject<IReconcileTransactionJournalLineSummary>
    {
        /// <summary>
        /// Cached account facade; stays null until Account is first read.
        /// </summary>
        private UIAccount _account;

        public UIReconcileTransactionJournalLineSummary(IReconcileTransactionJournalLineSummary journalLine) : base(journalLine)
        {
            // The check box starts unticked whatever the business object's Cleared value is; the
            // two are held separately.
            ClearedCheckState = false;
        }

        public int JournalLineId
        {
            get { return BusinessObject.JournalLineId; }
        }

        public UIAccount Account
        {
            get
            {
                // Built from AccountId through the account service; if the build yields null, each
                // later read tries again.
                if (_account == null)
                    _account = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.AccountId);

                return _account;
            }
        }

        public string Description
        {
            get
            {
                // Payee replaces the description only when a context with company preferences
                // exists, DisplayPayee is set and the payee is not null or empty; otherwise the
                // stored description is returned.
                if (this.Context != null && this.Context.CompanyPreferences != null
                    && this.Context.CompanyPreferences.DisplayPayee && !string.IsNullOrEmpty(BusinessObject.Payee))
                {
                    return BusinessObject.Payee;
                }

                return BusinessObject.Description;
            }
        }

        public decimal Amount
        {
            get { return BusinessObject.Amount; }
        }
      
        public decimal AmountForeign
        {
            get { return BusinessObject.AmountForeign; }
        }

        public IReconcileTransactionJournalParentSummary JournalParent
        {
            get { return BusinessObject.JournalParent; }
        }

        public bool IsForeignCurrency
        {
            get
            {   
                // Foreign currency is decided by whether the account has a ForeignCurrencyId; with
                // no account the line counts as home currency. Reading this can trigger the
                // account build.
                return (Account != null) ? Account.ForeignCurrencyId.HasValue : false;
            }
        }

        public int? JournalParentBusinessEventId
        {
            get { return BusinessObject.JournalParent.BusinessEventId; }
        }
        
        public string JournalParentEventIdentifier 
        {
            get
            {
                // A null parent or a null identifier gives an empty string, never null.
                if (JournalParent != null && JournalParent.EventIdentifier != null)
                {
                    return JournalParent.EventIdentifier;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public DateTime? JournalParentDateOccurred
        {
            get { return BusinessObject.JournalParent.DateOccurred; }
        }

        public bool Cleared
        {
            get { return BusinessObject.Cleared; }
        }

        public bool ClearedCheckState { get; set; }

        public decimal? WithdrawalAmount
        {
            get
            {
                // A credit line shows its amount in the withdrawal column and nothing in deposit;
                // for example IsCredit true with Amount 50 gives WithdrawalAmount 50 and
                // DepositAmount null.
                if (BusinessObject.IsCredit)
                    return BusinessObject.Amount;
                else
                    return null;
            }
        }

        public decimal? DepositAmount
        {
            get
            {
                if (!BusinessObject.IsCredit)
                    return BusinessObject.Amount;
                else
                    return null;
            }
        }

        public decimal? WithdrawalAmountForeign
        {
            get
            {
                // Same credit split as WithdrawalAmount, applied to the foreign amount.
                if (BusinessObject.IsCredit)
                    return BusinessObject.AmountForeign;
                else
                    return null;
            }
        }

        public decimal? DepositAmountForeign
        {
            get
            {
                if (!BusinessObject.IsCredit)
                    return BusinessObject.AmountForeign;
                else
                    return null;
            }
        }

        public bool IsCredit
        {
            get { return BusinessObject.IsCredit; }
        }

        public bool Equals(UIReconcileTransactionJournalLineSummary other)
        {
            // Accounts match when both are null or both share an Id. Only one of Amount and
            // AmountForeign is compared directly, chosen by this instance's IsForeignCurrency,
            // while the four split amounts are compared in both currencies.
            if (other != null
                && this.JournalLineId == other.JournalLineId
                && ((this.Account == null && other.Account == null) || 
                    (this.Account != null && other.Account != null && this.Account.Id == other.Account.Id))
                && this.Description == other.Description
                && (IsForeignCurrency ? this.AmountForeign == other.AmountForeign : this.Amount == other.Amount)
                && this.Cleared == other.Cleared
                && this.IsCredit == other.IsCredit
                && this.ClearedCheckState == other.ClearedCheckState
                && this.WithdrawalAmount == other.WithdrawalAmount
                && this.DepositAmount == other.DepositAmount
                && this.WithdrawalAmountForeign == other.WithdrawalAmountForeign
                && this.DepositAmountForeign == other.DepositAmountForeign)
            {
                return true;
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            // An object of another type becomes null through the as cast, which the typed Equals
            // rejects.
            return this.Equals(obj as UIReconcileTransactionJournalLineSummary);
        }

        public override int GetHashCode()
        {
            // XOR of the same fields Equals compares; a null account, description or split amount
            // adds 0, and the amount used follows IsForeignCurrency as in Equals.
            return (this.JournalLineId.GetHashCode())
                   ^ ((this.Account != null) ? this.Account.Id.GetHashCode() : 0)
                   ^ ((this.Description != null) ? this.Description.GetHashCode() : 0)
                   ^ ((IsForeignCurrency) ? this.AmountForeign.GetHashCode() : this.Amount.GetHashCode())
                   ^ this.IsCredit.GetHashCode()
                   ^ this.Cleared.GetHashCode()
                   ^ this.ClearedCheckState.GetHashCode()
                   ^ ((this.WithdrawalAmount.HasValue) ? this.WithdrawalAmount.GetHashCode() : 0)
                   ^ ((this.DepositAmount.HasValue) ? this.DepositAmount.GetHashCode() : 0)
                   ^ ((this.WithdrawalAmountForeign.HasValue) ? this.WithdrawalAmountForeign.GetHashCode() : 0)
                   ^ ((this.DepositAmountForeign.HasValue) ? this.DepositAmountForeign.GetHashCode() : 0);
        }
    }
}
