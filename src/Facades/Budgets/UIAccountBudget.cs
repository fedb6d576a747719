/*
 * Holds one account's budget for a financial year as twelve period amounts. A leaf account gets
 * its amounts from SetBudget, which keys the budget objects by period number and tracks a dirty
 * flag for each. A header account gets its amounts from SetHeaderBudget: it subscribes to its
 * children's PeriodValueChanged event and caches the sum of their values for each period. Setting
 * a leaf period rounds the value and writes it to the budget object. It then raises
 * PeriodValueChanged, which headers recompute from and re-raise, so a change climbs through nested
 * headers, and it notifies the parent list. The dirty budgets are later collected by
 * GetDirtyAccountBudgets.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.Utilities.Reflection;
#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Budgets
{
    public class UIAccountBudget : UIAccountSummary
    {
        /// <summary>
        /// Budget objects keyed by period number, starting at 1, taken from their position in the
        /// array passed to SetBudget. Null until SetBudget runs, in which case the period getters
        /// return zero.
        /// </summary>
        private Dictionary<int, PeriodicBudget> _oneYearBudgetsBusinessObject;
        /// <summary>
        /// Child accounts whose period values are summed into this header's cached totals; set only
        /// by SetHeaderBudget.
        /// </summary>
        private IList<UIAccountBudget> _childrenBudgets;
        /// <summary>
        /// List told through InvokeBudgetChanged whenever a period value of this account changes.
        /// </summary>
        private UIAccountBudgetList _parentList;
        /// <summary>
        /// Year passed to SetBudget or SetHeaderBudget and exposed through FinancialYear; zero
        /// until one of them runs.
        /// </summary>
        private int _yearKey;

        /// <summary>
        /// Private, so only other UIAccountBudget instances subscribe to it, namely header accounts
        /// listening to their children. The event args carry the property name of the changed
        /// period, or "All".
        /// </summary>
        private event PropertyChangedEventHandler PeriodValueChanged;
        
        /// <summary>
        /// Cached per-period sums of the children, used by the getters only when this is a header
        /// account. They are refreshed by ChildPeriodValueChanged, never by the period setters.
        /// </summary>
        private decimal _period1Header;
        private decimal _period2Header;
        private decimal _period3Header;
        private decimal _period4Header;
        private decimal _period5Header;
        private decimal _period6Header;
        private decimal _period7Header;
        private decimal _period8Header;
        private decimal _period9Header;
        private decimal _period10Header;
        private decimal _period11Header;
        private decimal _period12Header;

        public UIAccountBudget(IAccountsSummary account) : base(account)
        {
        }

        /// <summary>
        /// Turns this instance into a header budget and throws ArgumentException unless the
        /// underlying account is a header account. Leaf children without loaded budgets read as
        /// zero, so they add nothing to the totals until SetBudget runs on them.
        /// </summary>
        public void SetHeaderBudget(IList<UIAccountBudget> childrenBudgets, UIAccountBudgetList parentList, int year)
        {
            if (!BusinessObject.IsHeaderAccount)
            {
                throw new ArgumentException("Account is not a header account");
            }

            _childrenBudgets = childrenBudgets;
            _parentList = parentList;
            _yearKey = year;
            foreach (UIAccountBudget budget in childrenBudgets)
            {
                // Each child's changes now update this header's matching cached period and are
                // passed on to whatever listens to this header.
                budget.PeriodValueChanged += ChildPeriodValueChanged;
            }
            // Runs the handler with "All" to fill all twelve cached totals at once. This also
            // raises this header's own event and notifies the parent list, so any header above
            // picks up the initial sums.
            ChildPeriodValueChanged(this, new PropertyChangedEventArgs("All"));
        }

        /// <summary>
        /// Recomputes only the period named in the event args. For example, if one child's Period3
        /// goes from 100 to 150 and its only sibling holds 200, then _period3Header becomes 350. An
        /// unrecognised name recomputes nothing, but it is still forwarded below.
        /// </summary>
        private void ChildPeriodValueChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Period1":
                    _period1Header = _childrenBudgets.Sum(a => a.Period1);
                    break;
                case "Period2":
                    _period2Header = _childrenBudgets.Sum(a => a.Period2);
                    break;
                case "Period3":
                    _period3Header = _childrenBudgets.Sum(a => a.Period3);
                    break;
                case "Period4":
                    _period4Header = _childrenBudgets.Sum(a => a.Period4);
                    break;
                case "Period5":
                    _period5Header = _childrenBudgets.Sum(a => a.Period5);
                    break;
                case "Period6":
                    _period6Header = _childrenBudgets.Sum(a => a.Period6);
                    break;
                case "Period7":
                    _period7Header = _childrenBudgets.Sum(a => a.Period7);
                    break;
                case "Period8":
                    _period8Header = _childrenBudgets.Sum(a => a.Period8);
                    break;
                case "Period9":
                    _period9Header = _childrenBudgets.Sum(a => a.Period9);
                    break;
                case "Period10":
                    _period10Header = _childrenBudgets.Sum(a => a.Period10);
                    break;
                case "Period11":
                    _period11Header = _childrenBudgets.Sum(a => a.Period11);
                    break;
                case "Period12":
                    _period12Header = _childrenBudgets.Sum(a => a.Period12);
                    break;
                case "All":
                    _period1Header = _childrenBudgets.Sum(a => a.Period1);
                    _period2Header = _childrenBudgets.Sum(a => a.Period2);
                    _period3Header = _childrenBudgets.Sum(a => a.Period3);
                    _period4Header = _childrenBudgets.Sum(a => a.Period4);
                    _period5Header = _childrenBudgets.Sum(a => a.Period5);
                    _period6Header = _childrenBudgets.Sum(a => a.Period6);
                    _period7Header = _childrenBudgets.Sum(a => a.Period7);
                    _period8Header = _childrenBudgets.Sum(a => a.Period8);
                    _period9Header = _childrenBudgets.Sum(a => a.Period9);
                    _period10Header = _childrenBudgets.Sum(a => a.Period10);
                    _period11Header = _childrenBudgets.Sum(a => a.Period11);
                    _period12Header = _childrenBudgets.Sum(a => a.Period12);
                    break;
            }

            // Re-raises the same args with this header as the sender, so a grandparent header
            // recomputes the same period from its own children, this header among them.
            if (PeriodValueChanged != null)
            {
                PeriodValueChanged(this, e);
            }
            // The parent list is optional here, because a header may be set up with no list.
            if(_parentList != null)
            {
                _parentList.InvokeBudgetChanged(this);
            }
        }

        /// <summary>
        /// Exposes the wrapped budget objects themselves, so edits made through the period setters
        /// are visible on them.
        /// </summary>
        public IAccountBudget[] OneYearBudgetsBusinessObject
        {
            get
            {
                return _oneYearBudgetsBusinessObject.Select(t => t.Value.AccountBudget).ToArray();
            }
        }

        /// <summary>
        /// Every budget must belong to this account, otherwise ArgumentException is thrown; an
        /// empty array passes the check. The period getters look up keys 1 to 12, so twelve budgets
        /// are needed for all of them to resolve.
        /// </summary>
        public void SetBudget(IAccountBudget[] oneYearBudgets, UIAccountBudgetList parentList, int year)
        {
            if (oneYearBudgets.Any(t => t.AccountId != BusinessObject.Id))
            {
                throw new ArgumentException("Budget is not for this account");
            }

            // Array index 0 becomes period 1, index 11 becomes period 12. Every entry starts
            // clean, so reloading discards earlier dirty flags.
            _oneYearBudgetsBusinessObject = oneYearBudgets
                .Select((accountBudget, index) => new { Period = index + 1, PeriodicBudget = new PeriodicBudget { AccountBudget = accountBudget, IsDirty = false }})
                .ToDictionary(t => t.Period, t => t.PeriodicBudget);
            _parentList = parentList;
            _yearKey = year;
        }

        /// <summary>
        /// A header account reads its cached child total, and a leaf account reads its stored
        /// budget amount.
        /// </summary>
        public decimal Period1 
        {
            get
            {
                return GetPeriodAmount(1, _period1Header);
            }

            set
            {
                // The property name comes from the expression rather than a literal, so it matches
                // the "Period1" case that ChildPeriodValueChanged switches on.
                SetPeriodAmount(1, ObjectDescriber.GetName<UIAccountBudget, decimal>(ab => ab.Period1), value);
            }
        }

        public decimal Period2
        {
            get
            {
                return GetPeriodAmount(2, _period2Header);
            }

            set
            {
                SetPeriodAmount(2, ObjectDescriber.GetName<UIAccountBudget, decimal>(ab => ab.Period2), value);
            }
        }

        public decimal Period3
        {
            get
            {
                return GetPeriodAmount(3, _period3Header);
            }

            set
            {
                SetPeriodAmount(3, ObjectDescriber.GetName<UIAccountBudget, decimal>(ab => ab.Period3), value);
            }
        }

        public decimal Period4
        {
            get
            {
                return GetPeriodAmount(4, _period4Header);
            }

            set
            {
                SetPeriodAmount(4, ObjectDescriber.GetName<UIAccountBudget, decimal>(ab => ab.Period4), value);
            }
        }

        public decimal Period5
        {
            get
            {
                return GetPeriodAmount(5, _period5Header);
            }

            set
            {
                SetPeriodAmount(5, ObjectDescriber.GetName<UIAccountBudget, decimal>(ab => ab.Period5), value);
            }
        }

        public decimal Period6
        {
            get
            {
                return GetPeriodAmount(6, _period6Header);
            }

            set
            {
                SetPeriodAmount(6, ObjectDescriber.GetName<UIAccountBudget, decimal>(ab => ab.Period6), value);
            }
        }

        public decimal Period7
        {
            get
            {
                return GetPeriodAmount(7, _period7Header);
            }

            set
            {
                SetPeriodAmount(7, ObjectDescriber.GetName<UIAccountBudget, decimal>(ab => ab.Period7), value);
            }
        }

        public decimal Period8
        {
            get
            {
                return GetPeriodAmount(8, _period8Header);
            }

            set
            {
                SetPeriodAmount(8, ObjectDescriber.GetName<UIAccountBudget, decimal>(ab => ab.Period8), value);
            }
        }

        public decimal Period9
        {
            get
            {
                return GetPeriodAmount(9, _period9Header);
            }

            set
            {
                SetPeriodAmount(9, ObjectDescriber.GetName<UIAccountBudget, decimal>(ab => ab.Period9), value);
            }
        }

        public decimal Period10
        {
            get
            {
                return GetPeriodAmount(10, _period10Header);
            }

            set
            {
                SetPeriodAmount(10, ObjectDescriber.GetName<UIAccountBudget, decimal>(ab => ab.Period10), value);
            }
        }

        public decimal Period11
        {
            get
            {
                return GetPeriodAmount(11, _period11Header);
            }

            set
            {
                SetPeriodAmount(11, ObjectDescriber.GetName<UIAccountBudget, decimal>(ab => ab.Period11), value);
            }
        }

        public decimal Period12
        {
            get
            {
                return GetPeriodAmount(12, _period12Header);
            }

            set
            {
                SetPeriodAmount(12, ObjectDescriber.GetName<UIAccountBudget, decimal>(ab => ab.Period12), value);
            }
        }

        /// <summary>
        /// Maps a period number to its property, so the rounding, dirty tracking and events of the
        /// setter apply. Numbers outside 1 to 12 are ignored without error.
        /// </summary>
        public void SetPeriod(int period, decimal value)
        {
            switch (period)
            {
                case 1:
                    Period1 = value;
                    return;
                case 2:
                    Period2 = value;
                    return;
                case 3:
                    Period3 = value;
                    return;
                case 4:
                    Period4 = value;
                    return;
                case 5:
                    Period5 = value;
                    return;
                case 6:
                    Period6 = value;
                    return;
                case 7:
                    Period7 = value;
                    return;
                case 8:
                    Period8 = value;
                    return;
                case 9:
                    Period9 = value;
                    return;
                case 10:
                    Period10 = value;
                    return;
                case 11:
                    Period11 = value;
                    return;
                case 12:
                    Period12 = value;
                    return;
            }
        }

        public int FinancialYear
        {
            get
            {
                return _yearKey;
            }
        }
        
        /// <summary>
        /// Header accounts show only their padded name; other accounts show the padded number, then
        /// a space, then the name.
        /// </summary>
        public string PaddedAccountText
        {
            get
            {
                if(IsHeaderAccount)
                {
                    return PaddedAccountName;
                }
                return PaddedAccountNumber + " " + AccountName;
            }
        }

        /// <summary>
        /// Adds the twelve getter values, so for a header account it is the total of all its
        /// children across the year.
        /// </summary>
        public decimal PeriodTotal
        {
            get
            {
                return Period1 + Period2 + Period3 + Period4 + Period5 + Period6 + Period7 +
                    Period8 + Period9 + Period10 + Period11 + Period12;
            }
        }

        /// <summary>
        /// Returns zero for a leaf account whose budgets are not loaded yet. A header account never
        /// reads the dictionary, even when one is present.
        /// </summary>
        private decimal GetPeriodAmount(int period, decimal periodHeader)
        {
            decimal budgetAmount = 0;
            if (BusinessObject.IsHeaderAccount)
            {
                budgetAmount = periodHeader;
            }
            else if (_oneYearBudgetsBusinessObject != null)
            {
                budgetAmount = _oneYearBudgetsBusinessObject[period].AccountBudget.Amount;
            }
            return budgetAmount;
        }

        /// <summary>
        /// Changes a leaf period only when the rounded value differs from the stored amount.
        /// Without loaded budgets the call does nothing at all.
        /// </summary>
        private void SetPeriodAmount(int period, string propertyName, decimal value)
        {
            // Rounds to two places with decimal.Round's default midpoint-to-even rule, so 10.005
            // becomes 10.00 and 10.015 becomes 10.02. Because the rounded value is what gets
            // compared, entering 10.004 over a stored 10.00 marks nothing dirty and raises no
            // event.
            value = decimal.Round(value, 2);
            if (_oneYearBudgetsBusinessObject != null)
            {
                PeriodicBudget oldPeriod = _oneYearBudgetsBusinessObject[period];
                if (oldPeriod.AccountBudget.Amount != value)
                {
                    oldPeriod.IsDirty = true;
                    // The amount is stored before the event fires, so a listening header that sums
                    // its children reads the new value.
                    oldPeriod.AccountBudget.Amount = value;
                    if (PeriodValueChanged != null)
                        PeriodValueChanged(this, new PropertyChangedEventArgs(propertyName));

                    // Unlike in ChildPeriodValueChanged, the parent list is not null-checked here,
                    // so SetBudget must have been given a list.
                    _parentList.InvokeBudgetChanged(this);
                }
            }
        }

      /// <summary>
      /// Starts from the inherited rules, treating null as none, and adds a DecimalPrecision rule
      /// with parameter "2" for each of the twelve period properties. This matches the rounding
      /// applied in SetPeriodAmount.
      /// </summary>
      protected override System.Collections.Generic.IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(System.Collections.Generic.IEnumerable<IUIBusinessRuleDescriptor> uiRules)
      {
         var inheritedUIRules = base.ExtendUIRules(uiRules);
         var thisClassRules = new List<IUIBusinessRuleDescriptor>();
         if (inheritedUIRules != null)
            thisClassRules.AddRange(inheritedUIRules);

         thisClassRules.Add(new UIBusinessRuleDescriptor(this.GetType(),
            ObjectDescriber.GetName<UIAccountBudget, decimal>(e => e.Period1),
            "CommonBusinessRules.DecimalPrecision",
            "CommonBusinessRules.DecimalPrecision",
            new List<RuleParameter> { new RuleParameter { Name = "", Value = "2" } }
            ));

         thisClassRules.Add(new UIBusinessRuleDescriptor(this.GetType(),
            ObjectDescriber.GetName<UIAccountBudget, decimal>(e => e.Period2),
            "CommonBusinessRules.DecimalPrecision",
            "CommonBusinessRules.DecimalPrecision",
            new List<RuleParameter> { new RuleParameter { Name = "", Value = "2" } }
            ));

         thisClassRules.Add(new UIBusinessRuleDescriptor(this.GetType(),
            ObjectDescriber.GetName<UIAccountBudget, decimal>(e => e.Period3),
            "CommonBusinessRules.DecimalPrecision",
            "CommonBusinessRules.DecimalPrecision",
            new List<RuleParameter> { new RuleParameter { Name = "", Value = "2" } }
            ));

         thisClassRules.Add(new UIBusinessRuleDescriptor(this.GetType(),
            ObjectDescriber.GetName<UIAccountBudget, decimal>(e => e.Period4),
            "CommonBusinessRules.DecimalPrecision",
            "CommonBusinessRules.DecimalPrecision",
            new List<RuleParameter> { new RuleParameter { Name = "", Value = "2" } }
            ));

         thisClassRules.Add(new UIBusinessRuleDescriptor(this.GetType(),
            ObjectDescriber.GetName<UIAccountBudget, decimal>(e => e.Period5),
            "CommonBusinessRules.DecimalPrecision",
            "CommonBusinessRules.DecimalPrecision",
            new List<RuleParameter> { new RuleParameter { Name = "", Value = "2" } }
            ));

         thisClassRules.Add(new UIBusinessRuleDescriptor(this.GetType(),
            ObjectDescriber.GetName<UIAccountBudget, decimal>(e => e.Period6),
            "CommonBusinessRules.DecimalPrecision",
            "CommonBusinessRules.DecimalPrecision",
            new List<RuleParameter> { new RuleParameter { Name = "", Value = "2" } }
            ));

         thisClassRules.Add(new UIBusinessRuleDescriptor(this.GetType(),
            ObjectDescriber.GetName<UIAccountBudget, decimal>(e => e.Period7),
            "CommonBusinessRules.DecimalPrecision",
            "CommonBusinessRules.DecimalPrecision",
            new List<RuleParameter> { new RuleParameter { Name = "", Value = "2" } }
            ));

         thisClassRules.Add(new UIBusinessRuleDescriptor(this.GetType(),
            ObjectDescriber.GetName<UIAccountBudget, decimal>(e => e.Period8),
            "CommonBusinessRules.DecimalPrecision",
            "CommonBusinessRules.DecimalPrecision",
            new List<RuleParameter> { new RuleParameter { Name = "", Value = "2" } }
            ));

         thisClassRules.Add(new UIBusinessRuleDescriptor(this.GetType(),
            ObjectDescriber.GetName<UIAccountBudget, decimal>(e => e.Period9),
            "CommonBusinessRules.DecimalPrecision",
            "CommonBusinessRules.DecimalPrecision",
            new List<RuleParameter> { new RuleParameter { Name = "", Value = "2" } }
            ));

         thisClassRules.Add(new UIBusinessRuleDescriptor(this.GetType(),
            ObjectDescriber.GetName<UIAccountBudget, decimal>(e => e.Period10),
            "CommonBusinessRules.DecimalPrecision",
            "CommonBusinessRules.DecimalPrecision",
            new List<RuleParameter> { new RuleParameter { Name = "", Value = "2" } }
            ));

         thisClassRules.Add(new UIBusinessRuleDescriptor(this.GetType(),
            ObjectDescriber.GetName<UIAccountBudget, decimal>(e => e.Period11),
            "CommonBusinessRules.DecimalPrecision",
            "CommonBusinessRules.DecimalPrecision",
            new List<RuleParameter> { new RuleParameter { Name = "", Value = "2" } }
            ));

         thisClassRules.Add(new UIBusinessRuleDescriptor(this.GetType(),
            ObjectDescriber.GetName<UIAccountBudget, decimal>(e => e.Period12),
            "CommonBusinessRules.DecimalPrecision",
            "CommonBusinessRules.DecimalPrecision",
            new List<RuleParameter> { new RuleParameter { Name = "", Value = "2" } }
            ));

         return thisClassRules;
      }

        /// <summary>
        /// True once any period has been changed since SetBudget last loaded the budgets.
        /// </summary>
        public bool UpdateRequired
        {
            get
            {
                return _oneYearBudgetsBusinessObject.Any(t => t.Value.IsDirty);
            }
        }

        /// <summary>
        /// Returns a deferred query, so the dirty flags are read when the caller enumerates it, not
        /// when this method is called. Nothing in this class clears IsDirty, so a budget remains in
        /// this result until SetBudget reloads the budgets.
        /// </summary>
        public IEnumerable<IAccountBudget> GetDirtyAccountBudgets()
        {
            return _oneYearBudgetsBusinessObject.Values
                .Where(t => t.IsDirty)
                .Select(t => t.AccountBudget);
        }

        /// <summary>
        /// Pairs a budget object with a flag showing whether its amount has changed since it was
        /// loaded.
        /// </summary>
        private class PeriodicBudget
        {
            public IAccountBudget AccountBudget { get; set;}
            public bool IsDirty { get; set; }
        }
   }
}
