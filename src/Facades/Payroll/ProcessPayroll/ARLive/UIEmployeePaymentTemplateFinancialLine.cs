/*
 * Base wrapper for payment template lines that carry an amount, an account and job allocations.
 * Account id and amount go to the business object. Setting a new amount also copies it into the
 * job allocation when there is exactly one, flags the line for recalculation and raises a change
 * notice. The job column text is built from the allocation list and cached until the list is
 * cleared through this class, and only the amount and job columns accept focus.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using API.Base;
    using API.Core;
    using Huxley.API.Entities.PayrollAU;
    using Huxley.API.Projections;
    using Huxley.API.Services.Entities;
    using Huxley.API.ValueObjects;
    using Common;
    using Facades.Jobs;
    using Framework.Attributes;
    using Framework.BusinessRules;
    using API.Enums;
    using Presentation.API.PresentationEntities;
    using Huxley.Utilities.Reflection;
    using Huxley.Utilities.Transforms;

    public class UIEmployeePaymentTemplateFinancialLine : UIEmployeePaymentTemplateLineBase, ICanFocus
    {
        /// <summary>
        /// Cached job text; null or empty means it is rebuilt on the next read of Job.
        /// </summary>
        private string _job;

        private readonly System.Lazy<IEnumerable<string>> _activeColumns =
            new System.Lazy<IEnumerable<string>>(GetFocusablePropertyNames);

        public UIEmployeePaymentTemplateFinancialLine(IEmployeePaymentTemplateFinancialLine detailsLine)
            : base(detailsLine)
        {
        }

        #region Properties

        public new IEmployeePaymentTemplateFinancialLine BusinessObject
        {
            get
            {
                return base.BusinessObject as IEmployeePaymentTemplateFinancialLine;
            }
        }

        #endregion
        #region UI Methods

        public void InjectBusinessObject(IEmployeePaymentTemplateFinancialLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion

        public override int AccountId
        {
            get
            {
                return BusinessObject.AccountId;
            }
            set
            {
                BusinessObject.AccountId = value;
            }
        }

        public IUIMutableAmount AmountMutable
        {
            get
            {
                // Wraps the business object's Amount in a UI amount obtained from BuildUIObject on
                // each read.
                return this.BuildUIObject<Huxley.API.Core.IMutableAmount, UIMutableAmount>(BusinessObject.Amount);
            }
        }
        [MultiCurrencyAmountMapping("AmountMutable")]
        public override decimal Amount
        {
            get { return AmountMutable.Value; }
            set
            {
                // An unchanged value returns early, so there is no allocation update, no
                // recalculation flag and no change notice.
                if (AmountMutable.Value == value) return;
                AmountMutable.Value = value;
                // Runs after the new value is stored because it copies BusinessObject.Amount, and
                // before the notice, so the allocation already matches when the change is
                // announced.
                UpdateJobAllocation();
                PerformAmountRecalculation = true;
                InvokeUIPropertyChanged("Amount");
            }
        }

        private void UpdateJobAllocation()
        {

            // The amount must match the single job allocation.
            if (JobAllocationList.Count == 1)
            {
                // Typed as dynamic, so Amount.Value is resolved on the allocation object at run
                // time.
                dynamic allocation = JobAllocationList[0];
                allocation.Amount.Value = BusinessObject.Amount.Value;
            }
        }

        public override string AccountNumber
        {
            get
            {
                return Account.DisplayAccountText;
            }
        }

        public override string AccountName
        {
            get
            {
                return Account.AccountName;
            }
        }

        public IList<IEmployeePaymentTemplateFinancialLineJobAllocation> JobAllocationList
        {
            get
            {
                return BusinessObject.JobAllocationList;
            }
        }

        public void ClearJobAllocationList()
        {
            // Resetting _job to empty makes the next Job read recompute it from the now empty
            // list.
            JobAllocationList.Clear();
            _job = string.Empty;
            InvokeUIPropertyChanged("JobAllocationList");
        }

        public override string Job
        {
            get
            {
                // A non-empty cached value is returned without checking the allocation list again.
                if (!string.IsNullOrEmpty(_job)) return _job;

                // With two or more allocations the column shows a fixed placeholder instead of a
                // single job.
                if (BusinessObject.JobAllocationList.Count() > 1)
                {
                    _job = "Selected...";
                }

                if (BusinessObject.JobAllocationList.Count() == 1)
                {
                    var job = BusinessObject.JobAllocationList.Single().JobId;
                    var jobLookup = BuildLookup<UIJobLookup, IJobLookup>(job);
                    // With one allocation the job lookup supplies the job number; if no lookup is
                    // found the raw id is shown, so id 42 displays as "42". With no allocations,
                    // _job stays null or empty and is returned as it is.
                    _job = jobLookup != null ? jobLookup.JobNumber : job.ToString();
                }

                return _job;
            }
        }

  
        /// <summary>
        /// Virtual so derived lines can change the focusable columns; true only for names from
        /// GetFocusablePropertyNames.
        /// </summary>
        public virtual bool CanFocus(string gridColumnFieldName)
        {
           return _activeColumns.Value.Contains(gridColumnFieldName);
        }

        /// <summary>
        /// Yields the amount and job names, from expressions that select them on the deduction line
        /// type.
        /// </summary>
        private static IEnumerable<string> GetFocusablePropertyNames()
        {
            yield return ObjectDescriber.GetName<UIEmployeePaymentTemplateDeductionLine>(_ => _.Amount);
            yield return ObjectDescriber.GetName<UIEmployeePaymentTemplateDeductionLine>(_ => _.Job);
        }
    }
}
