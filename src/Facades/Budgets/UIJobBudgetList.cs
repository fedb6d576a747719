/*
 * Typed list of job budget facades, created empty or from a sequence of job budget business
 * objects handed to the base list.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Budgets
{
	public class UIJobBudgetList : UIEntityList<UIJobBudget, IJobBudget>
	{
		public UIJobBudgetList() { }
        
		public UIJobBudgetList(IEnumerable<IJobBudget> jobBudgetList) : base(jobBudgetList) { }
	}
}
