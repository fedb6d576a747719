/*
 * Wraps a job's opening balance against one account for editing in the UI, and groups such
 * wrappers in a list. The account details are fetched once through the account service on first
 * use and cached. Edits to OpeningBalance are written through to the business object, also held
 * locally, and mark the entity dirty.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base.Support;

namespace VALNEVIK.Huxley.UI.Model.Facades.Jobs
{
    /// <summary>
    /// Opening balance of a job against one account.
    /// </summary>
    public class UIJobBalance : UIEntity<IJobBalance>
    {
        private UIAccount _account;

        /// <summary>
        /// Null until the setter runs; while null, the getter falls back to the business object's
        /// value.
        /// </summary>
        private decimal? _openingBalance;

        public UIJobBalance(IJobBalance jobBalance) : base(jobBalance)
        {
            // A freshly wrapped balance starts clean, so only a later OpeningBalance assignment
            // marks it changed.
            IsDirty = false;
        }

        public int JobId
        {
            get { return BusinessObject.JobId; }
        }

        /// <summary>
        /// Built from AccountId on first read and reused afterwards, so AccountName and
        /// AccountNumber share one lookup; a later change of AccountId on the business object is
        /// not reflected.
        /// </summary>
        [BusinessEntityPropertyMapping("AccountId")]
        private UIAccount Account
        {
            get
            {
                if (_account == null)
                {
                    _account = this.BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.AccountId);
                }

                return _account;
            }
        }

        public string AccountName
        {
            get { return Account.AccountName; }
        }

        public string AccountNumber
        {
            get { return Account.DisplayAccountText; }
        }

        public int AccountId
        {
            get { return BusinessObject.AccountId; }
        }

        public decimal OpeningBalance
        {
            get
            {
                return _openingBalance.HasValue
                           ? _openingBalance.Value
                           : BusinessObject.OpeningBalance;
            }

            set
            {
                // Any assignment marks the entity dirty, even one that equals the current value.
                IsDirty = true;
                _openingBalance = value;
                BusinessObject.OpeningBalance = value;
            }
        }
    }

    public class UIJobBalanceList : UIEntityList<UIJobBalance, IJobBalance>
    {
        public UIJobBalanceList() 
        {}

        public UIJobBalanceList(IEnumerable<IJobBalance> jobBalanceList) : base(jobBalanceList)
        {}
    }
}
