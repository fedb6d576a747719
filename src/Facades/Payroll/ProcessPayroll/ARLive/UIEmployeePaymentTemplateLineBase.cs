/*
 * Base for payment template lines in a grid. It holds the reference data and the parent template,
 * both injected after construction. It builds an account lookup from AccountId on first read, and
 * supplies default group, order, category and description values that subclasses override. The
 * static comparer GetSortOrder orders lines by GroupOrder first. Within groups 10 and 30 it then
 * uses a fixed rank per concrete type, and finally compares Description.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Extensibility;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.Display;
using VALNEVIK.Huxley.UI.Model.Facades.Users;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIEmployeePaymentTemplateLineBase : UIEntity<IEmployeePaymentTemplateLineBase>,
        IUIEmployeePaymentTemplateLineBase
    {
        #region Field

        private UIAccountLookup _account;
        private UIEmployeePaymentTemplate _parentTemplate;

        /// <summary>
        /// This is to determine the order in which lines of payment details are to be shown.
        /// I.E. Wages lines are shown first.  Next Deductions and Taxes are shown with some 
        /// special ordering rule.  Finally, employer expense is shown.
        /// </summary>
        private static readonly IDictionary<Type, int> _dWagesDeductionsAndTaxesIndex;
        /// <summary>
        /// Ranks for employer expense lines in group 30. Generated and non-generated variants share
        /// a rank, so they tie and fall through to the Description comparison.
        /// </summary>
        private static readonly IDictionary<Type, int> _dEmployerExpenseIndex;

        #endregion

        #region Constructor

        public UIEmployeePaymentTemplateLineBase()
        {
        }

        public UIEmployeePaymentTemplateLineBase(IEmployeePaymentTemplateLineBase employeePaymentTemplateLineBase)
            : base(employeePaymentTemplateLineBase)
        {
        }

        /// <summary>
        /// This always reports false and ignores writes, so UI property changes are never
        /// suppressed for a line.
        /// </summary>
        public override bool SuppressUIPropertyChanged
        {
            get { return false; }
            set { }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// DefaultValue only describes a default to designers and serializers; it does not
        /// initialise the auto-property.
        /// </summary>
        [DefaultValue(false)]
        public virtual bool DisplayWarningIcon { get; set; }

        public virtual IEnumerable<IRichText> WarningRichTextMessage { get; set; }

        [DefaultValue(true)]
        public virtual bool AllowAdd { get; set; }

        /// <summary>
        /// GroupOrder 10 matches the group that SortByType ranks by wages, deductions and taxes.
        /// </summary>
        public virtual string GroupLabel => Languages.StandardPay_Group_Default;

        public virtual int GroupOrder => 10;

        public virtual int LogicalOrder => 0;

        public virtual EmployeePaymentTemplateLineTypes LineType => EmployeePaymentTemplateLineTypes.SalaryWages;

        /// <summary>
        /// 0 means "no category". Subclasses also use it as their "not resolved yet" marker when
        /// caching.
        /// </summary>
        public virtual STPCategory StpCategory => 0;

        public virtual STPCategory Stp2Category => 0;

        public virtual int PayrollCategoryId { get; set; }

        public virtual string Description => string.Empty;

        public virtual int AccountId { get; set; }

        #endregion

        #region IUIEmployeePaymentTemplateLineBase Members

        /// <summary>
        /// Supplies the reference data (e.g. payroll categories) that the line uses
        /// to resolve descriptions and categories.
        /// </summary>
        /// <param name="container"></param>
        public void InjectReferenceDataContainer(IPayRunReferenceDataContainer container)
        {
            // This must run before a subclass reads Description or an STP category, because those
            // getters dereference ReferenceDataContainer.
            ReferenceDataContainer = container;
        }

        [BusinessEntityPropertyMapping("AccountId")]
        public virtual UIAccountLookup Account
        {
            // The lookup is built from the current AccountId on first read and cached. If
            // AccountId later changes from 5 to 9 by direct assignment, Account still returns the
            // lookup for 5.
            get { return _account ?? (_account = BuildLookup<UIAccountLookup, IAccountLookup>(AccountId)); }
            set
            {
                _account = value;

                // Assigning null clears the cached lookup but leaves AccountId alone, so the next
                // read rebuilds the lookup from the old id.
                if (value != null)
                    AccountId = value.Id;
            }
        }

        public virtual decimal Amount { get; set; }

        public virtual string AccountNumber
        {
            // This reads Account, so the first call triggers the lookup build.
            get { return Account.DisplayAccountText; }
        }

        public virtual string AccountName
        {
            get { return Account.AccountName; }
        }

        public virtual decimal? Hours { get; set; }

        public bool PerformHoursRecalculation { get; set; }

        public bool PerformAmountRecalculation { get; set; }

        public virtual string Job { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Only InjectReferenceDataContainer assigns this.
        /// </summary>
        protected IPayRunReferenceDataContainer ReferenceDataContainer { get; private set; }

        protected UIEmployeePaymentTemplate EmployeePaymentTemplate
        {
            get { return _parentTemplate; }
        }

        #endregion

        #region Methods

        public void InjectParentUITemplate(UIEmployeePaymentTemplate eventObject)
        {
            // The parent is stored for subclasses, which read it through EmployeePaymentTemplate.
            _parentTemplate = eventObject;
        }

        /// <summary>
        /// This is to determine the order in which lines of payment details are to be shown.
        /// I.E. Wages lines are shown first.  Next Deductions and Taxes are shown with some 
        /// special ordering rule.  Finally, employer expense is shown.
        /// </summary>
        /// <param name="row1"></param>
        /// <param name="row2"></param>
        /// <returns></returns>
        public static int GetSortOrder(UIEmployeePaymentTemplateLineBase row1, UIEmployeePaymentTemplateLineBase row2)
        {
            int group1Order = row1.GroupOrder;
            int group2Order = row2.GroupOrder;

            // The lower GroupOrder sorts first; for example, 10 against 30 returns -1. Equal
            // groups fall through to type rank and then Description.
            return group1Order != group2Order
                ? (group1Order <= group2Order ? -1 : 1)
                : SortInSameGroup(row1, row2);
        }

        private static int SortInSameGroup(UIEmployeePaymentTemplateLineBase row1, UIEmployeePaymentTemplateLineBase row2)
        {
            int value = SortByType(row1, row2);
            if (value != 0) return value;

            // Comparer.Default compares strings with the current culture, and a null description
            // sorts before any non-null one.
            return Comparer.Default.Compare((row1).Description, (row2).Description);
        }

        private static int SortByType(UIEmployeePaymentTemplateLineBase row1, UIEmployeePaymentTemplateLineBase row2)
        {
            // Only row1's group is checked, because this runs only when both rows share a
            // GroupOrder.
            if (row1.GroupOrder == 10)
            {
                return SortWagesDeductionsAndTaxesGr(row1, row2);
            }
            // Groups other than 10 and 30 skip type ranking, so their lines are ordered by
            // Description alone.
            return row1.GroupOrder == 30 ? SortEmployerExpenseGroup(row1, row2) : 0;
        }

        /// <summary>
        /// The static constructor runs once before the type is first used, filling the rank tables
        /// that the sort helpers read.
        /// </summary>
        static UIEmployeePaymentTemplateLineBase()
        {
            _dWagesDeductionsAndTaxesIndex = new Dictionary<Type, int>();
            _dEmployerExpenseIndex = new Dictionary<Type, int>();

            _dWagesDeductionsAndTaxesIndex[typeof(UIEmployeePaymentTemplateHourlyWagesLine)] = 1;
            _dWagesDeductionsAndTaxesIndex[typeof(UIEmployeePaymentTemplateLine)] = 2;
            _dWagesDeductionsAndTaxesIndex[typeof(UIEmployeePaymentTemplateDeductionLine)] = 3;
            _dWagesDeductionsAndTaxesIndex[typeof(UIEmployeePaymentTemplateSuperannuationDeductionBeforeTaxLine)] = 4;
            _dWagesDeductionsAndTaxesIndex[typeof(UIEmployeePaymentTemplateSuperannuationDeductionAfterTaxLine)] = 5;
            _dWagesDeductionsAndTaxesIndex[typeof(UIEmployeePaymentTemplateTaxLine)] = 6;

            _dEmployerExpenseIndex[typeof(UIEmployeePaymentTemplateExpenseLine)] = 1;
            _dEmployerExpenseIndex[typeof(UIEmployeePaymentTemplateExpenseLineGenerated)] = 1;
            _dEmployerExpenseIndex[typeof(UIEmployeePaymentTemplateSuperannuationExpenseLine)] = 2;
            _dEmployerExpenseIndex[typeof(UIEmployeePaymentTemplateSuperannuationExpenseLineGenerated)] = 2;
        }

        private static int SortWagesDeductionsAndTaxesGr(UIEmployeePaymentTemplateLineBase o1,
            UIEmployeePaymentTemplateLineBase o2)
        {
            // Unlisted types get Count + 1, which is 7, so they sort after tax lines. GetType
            // gives the exact runtime type, so a subclass of a listed type is treated as unlisted.
            int max = _dWagesDeductionsAndTaxesIndex.Count + 1;

            int o1Idx;
            if (!_dWagesDeductionsAndTaxesIndex.TryGetValue(o1.GetType(), out o1Idx))
                o1Idx = max;

            int o2Idx;
            if (!_dWagesDeductionsAndTaxesIndex.TryGetValue(o2.GetType(), out o2Idx))
                o2Idx = max;

            return Comparer.Default.Compare(o1Idx, o2Idx);
        }

        private static int SortEmployerExpenseGroup(UIEmployeePaymentTemplateLineBase o1,
            UIEmployeePaymentTemplateLineBase o2)
        {
            // Here Count + 1 is 5. That places unlisted types after superannuation expense lines,
            // which have rank 2.
            int max = _dEmployerExpenseIndex.Count + 1;

            int o1Idx;
            if (!_dEmployerExpenseIndex.TryGetValue(o1.GetType(), out o1Idx))
                o1Idx = max;

            int o2Idx;
            if (!_dEmployerExpenseIndex.TryGetValue(o2.GetType(), out o2Idx))
                o2Idx = max;

            return Comparer.Default.Compare(o1Idx, o2Idx);
        }

        #endregion
    }
}
