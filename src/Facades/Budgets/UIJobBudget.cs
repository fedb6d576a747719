/*
 * Presents one job budget to the UI. Job and account ids pass straight through to the business
 * object. The account name and number come from an account lookup that is built from AccountId on
 * first read and then kept in _account. The budget amount is shown as a decimal on top of a
 * mutable-amount wrapper.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Budgets
{
	public class UIJobBudget : UIEntity<IJobBudget>
	{
        private UIAccountLookup _account;

		public UIJobBudget(IJobBudget jobBudget) : base(jobBudget) { }

		public int JobId
		{
			get { return BusinessObject.JobId; }
			set { BusinessObject.JobId = value; }
		}

        [BusinessEntityPropertyMapping("AccountId")]
		private UIAccountLookup Account
		{
            // The lookup is built from the AccountId held at the time of the first read, and later
            // reads reuse the stored instance.
            get { return _account ?? (_account = BuildLookup<UIAccountLookup, VALNEVIK.Huxley.Presentation.API.PresentationEntities.IAccountLookup>(BusinessObject.AccountId)); }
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
            set { BusinessObject.AccountId = value; }
		}

        public IUIMutableAmount BudgetMutable
		{
			get { return BuildUIObject<VALNEVIK.Huxley.API.Core.IMutableAmount, VALNEVIK.Huxley.UI.Model.Facades.Common.UIMutableAmount>(BusinessObject.Budget); }
		}

		[MultiCurrencyAmountMapping("BudgetMutable")]
		public decimal Budget
		{
			get { return BudgetMutable.Value; }
            // The facade is flagged dirty before the amount is written into the wrapper of the
            // business object's Budget.
            set { IsDirty = true; BudgetMutable.Value = value; }
		}
	}
}
