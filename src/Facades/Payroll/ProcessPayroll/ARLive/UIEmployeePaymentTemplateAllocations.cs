/*
 * Presents up to three payment allocations to the UI; they are stored in a dictionary keyed 1, 2
 * and 3. The NumberOfAllocationAccounts count drives everything else: which bank account slots are
 * visible, which allocation values can be edited, and how many allocations are summed and
 * validated. The count is zero at construction. Each allocation wrapper is built from its
 * dictionary entry on first access and then reused. Validation first checks the combined
 * percentage across allocations, and only when that reports no error are the per-allocation
 * results returned in its place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIEmployeePaymentTemplateAllocations : UIObject<IDictionary<int, IEmployeePaymentTemplateAllocation>>
    {
        /// <summary>
        /// Count of allocation slots in use. While it stays zero, every visibility and edit flag is
        /// false and no allocation is summed or validated.
        /// </summary>
        private int _numberOfAllocationAccounts;
        private UIEmployeePaymentTemplateAllocation _paymentAllocation1;
        private UIEmployeePaymentTemplateAllocation _paymentAllocation2;
        private UIEmployeePaymentTemplateAllocation _paymentAllocation3;

        public UIEmployeePaymentTemplateAllocations(IDictionary<int, IEmployeePaymentTemplateAllocation> employeePaymentTemplateAllocations)
            : base(employeePaymentTemplateAllocations)
        {
            _numberOfAllocationAccounts = 0;
        }

        public int NumberOfAllocationAccounts
        {
            get
            {
                return _numberOfAllocationAccounts;
            }

            set
            {
                // The early return on an equal value means the property name is passed to
                // InvokeBindingPropertyChanged only on a real change.
                if (_numberOfAllocationAccounts == value)
                {
                    return;
                }
                _numberOfAllocationAccounts = value;
                InvokeBindingPropertyChanged(Huxley.Utilities.Reflection.ObjectDescriber.GetName(() => NumberOfAllocationAccounts));
            }
        }

        /// <summary>
        /// Slots appear as the count grows, and the three visibility flags use thresholds 0, 1 and
        /// 2. With a count of 2, accounts 1 and 2 are visible and account 3 is hidden.
        /// </summary>
        [DependsOn("NumberOfAllocationAccounts")]
        public bool BankAccount1Visible
        {
            get
            {
                return NumberOfAllocationAccounts > 0;
            }
        }

        [DependsOn("NumberOfAllocationAccounts")]
        public bool BankAccount2Visible
        {
            get
            {
                return NumberOfAllocationAccounts > 1;
            }
        }

        [DependsOn("NumberOfAllocationAccounts")]
        public bool BankAccount3Visible
        {
            get
            {
                return NumberOfAllocationAccounts > 2;
            }
        }

        /// <summary>
        /// An allocation's value is editable only when a later slot is also in use. With a count of
        /// 2, allocation 1 can be edited but allocation 2 cannot, and allocation 3 has no such
        /// flag.
        /// </summary>
        [DependsOn("NumberOfAllocationAccounts")]
        public bool CanEditValueAllocation1
        {
            get
            {
                return NumberOfAllocationAccounts > 1;
            }
        }

        [DependsOn("NumberOfAllocationAccounts")]
        public bool CanEditValueAllocation2
        {
            get
            {
                return NumberOfAllocationAccounts > 2;
            }
        }

        /// <summary>
        /// Built from dictionary key 1 on first read and cached after that; the other two slots
        /// work the same way with keys 2 and 3. It returns null while the key is absent, and once
        /// built it is not rebuilt if the dictionary entry changes.
        /// </summary>
        public UIEmployeePaymentTemplateAllocation PaymentAllocation1
        {
            get 
            {
                if (_paymentAllocation1 == null && BusinessObject.ContainsKey(1))
                {
                    _paymentAllocation1 = BuildUIObject<IEmployeePaymentTemplateAllocation, UIEmployeePaymentTemplateAllocation>(BusinessObject[1]);
                }

                return _paymentAllocation1;
            }
        }

        public UIEmployeePaymentTemplateAllocation PaymentAllocation2
        {
            get
            {
                if (_paymentAllocation2 == null && BusinessObject.ContainsKey(2))
                {
                    _paymentAllocation2 = BuildUIObject<IEmployeePaymentTemplateAllocation, UIEmployeePaymentTemplateAllocation>(BusinessObject[2]);
                }

                return _paymentAllocation2;
            }
        }

        public UIEmployeePaymentTemplateAllocation PaymentAllocation3
        {
            get
            {
                if (_paymentAllocation3 == null && BusinessObject.ContainsKey(3))
                {
                    _paymentAllocation3 = BuildUIObject<IEmployeePaymentTemplateAllocation, UIEmployeePaymentTemplateAllocation>(BusinessObject[3]);
                }

                return _paymentAllocation3;
            }
        }

        /// <summary>
        /// Percentage errors take precedence. If the total-percentage check reports any error, the
        /// base results plus that check's results are returned. Otherwise the whole list, base
        /// results included, is cleared and replaced with the child results of the first
        /// NumberOfAllocationAccounts allocations.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var valResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            // Account validation
            valResults.AddRange(ValidateTotalPercentage(true));
            //Should execute full validation only if all allocations are valid (severity not error), otherwise the percentage validation would just throw a lot of warnings.
            if (valResults.All(v => v.Severity != Severity.Error))
            {
                //Clear the results we have processed/validated so far
                valResults.Clear();

                //Child Entity RuleSet
                if (NumberOfAllocationAccounts >= 1)
                {
                    // Each slot up to the count needs a dictionary entry, because the cached
                    // wrapper stays null for a missing key.
                    valResults.AddRange(PaymentAllocation1.ValidationResults());
                }
                if (NumberOfAllocationAccounts >= 2)
                {
                    valResults.AddRange(PaymentAllocation2.ValidationResults());
                }
                if (NumberOfAllocationAccounts >= 3)
                {
                    valResults.AddRange(PaymentAllocation3.ValidationResults());
                }
            }
            return valResults;
        }

        /// <summary>
        /// Returns either no results or one result for each of slots 1 and 2. Those two results are
        /// errors only when two things hold: the percentage-type amounts of the slots within the
        /// count total over 100, and both slots 1 and 2 are of percentage type.
        /// </summary>
        public IEnumerable<IUIValidationResult> ValidateTotalPercentage(bool fullValidation = false)
        {
            var retval = new List<IUIValidationResult>();

            //Function to line up the account numbers with their array index.
            Func<int, decimal> getAmount =
                allocationKey => (allocationKey <= NumberOfAllocationAccounts && BusinessObject[allocationKey].AllocationType == AllocationType.Percentage) ? BusinessObject[allocationKey].AllocationAmount : 0.0M;

            //If the full validation has not been requested, we check to see if we have validation problems which will best be handled by individual item validation.
            if (!fullValidation)
            {
                // Without full validation, an amount over 100 on a percentage-type slot 1 or 2
                // returns an empty list, leaving that case to the per-allocation rules. Slots 1
                // and 2 are read here whatever the count, so both keys must exist.
                if ((PaymentAllocation1.AllocationType == AllocationType.Percentage && PaymentAllocation1.AllocationAmount > 100)
                    || (PaymentAllocation2.AllocationType == AllocationType.Percentage && PaymentAllocation2.AllocationAmount > 100))
                {
                    return retval;
                }
            }

            // getAmount yields 0 for a slot beyond the count or not of percentage type. The count
            // is tested first, so an unused key is never indexed. Example: with a count of 2, slot
            // 1 at 60 and slot 2 at 50 sum to 110, and slot 3 is ignored.
            decimal sum = getAmount(1) + getAmount(2) + getAmount(3);

            // If the total sum of allocated percentage exceeds 100%, we will need to change the error message.
            var propertyName = Huxley.Utilities.Reflection.ObjectDescriber.GetName((UIEmployeePaymentTemplateAllocation allocation) => allocation.AllocationAmount);
            if (sum > 100 && PaymentAllocation1.AllocationType == AllocationType.Percentage && PaymentAllocation2.AllocationType == AllocationType.Percentage)
            {
                // Both errors use the same code and target AllocationAmount on slots 1 and 2. Slot
                // 3 gets no result even when its amount adds to the total.
                retval.Add(new UIValidationResult(PaymentAllocation1, propertyName, Severity.Error, UIValidationCode.ErrorMessageForPercentageAllocationsPayment));
                retval.Add(new UIValidationResult(PaymentAllocation2, propertyName, Severity.Error, UIValidationCode.ErrorMessageForPercentageAllocationsPayment));
            }
            else
            {
                // When there is no total error, slots 1 and 2 each get a result built from only
                // the allocation and the property name, with no severity or code passed.
                retval.Add(new UIValidationResult(PaymentAllocation1, propertyName));
                retval.Add(new UIValidationResult(PaymentAllocation2, propertyName));
            }

            return retval;
        }
    }
}
