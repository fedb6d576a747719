namespace VALNEVIK.Huxley.UI.Model.Facades.Budgets
{
    using CommonInterfaces = VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    ///     Represents a UI wrapper for a list of budget summaries for a specified financial year.
    /// </summary>
    public class UIAccountBudgetList : UIObjectList<UIAccountBudget, CommonInterfaces.IAccountsSummary>
    {
        /// <summary>
        /// Creates an empty list; items can be added later.
        /// </summary>
        public UIAccountBudgetList()
            : base() { }

        /// <summary>
        ///     Creates a new instance of the UIAccountBudgetList class.
        /// </summary>
        /// <param name="accountBudgetList">The business objects.</param>
        public UIAccountBudgetList(IEnumerable<CommonInterfaces.IAccountsSummary> accountBudgetList)
            : base(accountBudgetList) { }

        /// <summary>
        ///     Invokes the changed.
        /// </summary>
        /// <param name="budget">The budget.</param>
        internal void InvokeBudgetChanged(UIAccountBudget budget)
        {
            // IndexOf returns -1 when the budget is not in this list, so the change notice is
            // raised only for members and never with a negative index.
            int index = this.IndexOf(budget);
            if (index >= 0)
            {
                // ItemChanged with the item's position lets bound views redraw that one row
                // instead of resetting the whole list.
                this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }
    }
}
