/*
 * Backs the pay run selection: either paying many employees, chosen by frequency and advanced
 * filters, or paying one chosen employee. ProcessEmployeeOption drives the visibility and
 * enablement flags. Together with the selected employee lookup, it keeps the filter's EmployeeId
 * in step through SetEmployeeId. Validation requires an employee in single mode and attaches an
 * information message to a one-time frequency.
 */
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.Utilities.Reflection;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Enums.Payroll;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIPayRunFilter : UIObject<IPayRunFilter>
    {
        /// <summary>
        /// Cached employee lookup for SelectedEmployee; SetEmployeeId reads this field rather than
        /// the property.
        /// </summary>
        private UICardLookup _payEmployee;

        public UIPayRunFilter(IPayRunFilter filter) 
            : base(filter)
        {
        }

        public EmployeePaymentFrequency PaymentFrequency
        {
            get { return BusinessObject.PaymentFrequency; }
            set
            {
                BusinessObject.PaymentFrequency = value;
            }
        }

        /// <summary>
        /// Process selected option. Option 0 - multiple employees
        /// Option 1 - process single employee
        /// </summary>
        [BusinessEntityPropertyMapping("MultipleEmployees")]
        [SecondaryValidationPropertyMapping("PaymentFrequency")]
        public int ProcessEmployeeOption
        {
            // Maps to MultipleEmployees: 0 sets it true and any other value sets it false, so
            // setting 2 reads back as 1. Changing the option re-runs SetEmployeeId, which clears
            // EmployeeId when switching to many employees.
            get { return BusinessObject.MultipleEmployees ? 0 : 1; }
            set
            {
                BusinessObject.MultipleEmployees = value == 0;
                SetEmployeeId();
            }
        }

        /// <summary>
        /// Shown only in many-employees mode; the card combo box flags below are the reverse, shown
        /// and required only in single mode.
        /// </summary>
        [DependsOnAttribute(new[] { nameof(ProcessEmployeeOption) })]
        public bool PayFrequencyVisible
        {
            get { return ProcessEmployeeOption == 0; }
        }

        [DependsOnAttribute(new[] { nameof(ProcessEmployeeOption) })]
        public bool AdvancedFiltersVisible
        {
            get { return ProcessEmployeeOption == 0; }
        }

        [DependsOnAttribute(new[] { nameof(ProcessEmployeeOption) })]
        public bool CardComboBoxVisible
        {
            get{ return ProcessEmployeeOption != 0; }
        }

        [DependsOnAttribute(new[] { nameof(ProcessEmployeeOption) })]
        public bool CardComboBoxIsManditory
        {
            get { return ProcessEmployeeOption != 0; }
        }

        [DependsOnAttribute(new[] { nameof(ProcessEmployeeOption), nameof(PaymentFrequency), nameof(SelectedEmployee) })]
        public bool PayLeaveInAdvanceEnabled
        {
            // Example: many employees with a OneTime frequency gives false, and any other
            // frequency gives true. Single mode gives true once SelectedEmployee resolves to a
            // lookup.
            get
            {
                // If pay multiple employee option select that allow the leave in advance check box.
                if (ProcessEmployeeOption == 0) 
                    return PaymentFrequency != EmployeePaymentFrequency.OneTime;

                // If pay single employee validate the employee is selected or not.
                return SelectedEmployee != null;
            }
        }

        [DependsOnAttribute(new[] { nameof(ProcessEmployeeOption) })]
        public int? EmployeeId 
        {
            get { return BusinessObject.EmployeeId; }
            set { BusinessObject.EmployeeId = value; }
        }

        [BusinessEntityPropertyMapping(nameof(EmployeeId))]
        [DependsOnAttribute(new[] { nameof(ProcessEmployeeOption) })]
        public UICardLookup SelectedEmployee
        {
            // Built once from the filter's EmployeeId and cached. The setter replaces the cached
            // lookup and then syncs EmployeeId from it.
            get { return _payEmployee ?? (_payEmployee = BuildLookup<UICardLookup, Presentation.API.PresentationEntities.ICardLookup>(BusinessObject.EmployeeId)); }
            set
            {
                _payEmployee = value;
                SetEmployeeId();
            }
        }

        private void SetEmployeeId()
        {
            // EmployeeId gets the lookup's Id only in single mode with a lookup held in
            // _payEmployee; otherwise it becomes null. A lookup counts only after SelectedEmployee
            // has been read or assigned, since the field is filled there.
            this.EmployeeId = ProcessEmployeeOption == 1 && _payEmployee != null ? _payEmployee.Id : (int?)null;
        }

        [DependsOnAttribute(new[] { nameof(PaymentFrequency), nameof(ProcessEmployeeOption) })]
        public bool PayLeaveInAdvanceVisible
        {
            get
            {
                // If pay single employee option select that allow the leave in advance check box.
                if (ProcessEmployeeOption != 0) return true;

                // If payroll pay period is one time payment then hide the leave in advance.
                return PaymentFrequency != EmployeePaymentFrequency.OneTime;
            }
        }

        public void UpdateAdvancedFilters(IPayRunFilter filter)
        {
            // Copies the seven advanced filter fields from another filter; frequency, employee
            // mode and EmployeeId stay as they are.
            BusinessObject.EmploymentType = filter.EmploymentType;
            BusinessObject.EmploymentStatus = filter.EmploymentStatus;
            BusinessObject.EmploymentClassificationIds = filter.EmploymentClassificationIds;
            BusinessObject.CustomList1ValueIds = filter.CustomList1ValueIds;
            BusinessObject.CustomList2ValueIds = filter.CustomList2ValueIds;
            BusinessObject.CustomList3ValueIds = filter.CustomList3ValueIds;
            BusinessObject.Identifiers = filter.Identifiers;
        }

        #region "Overriden Methods"

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var modifiedResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            if (string.IsNullOrEmpty(wrappedPropertyName) || wrappedPropertyName == ObjectDescriber.GetName(() => EmployeeId))
            {
                // In single mode a missing EmployeeId adds the same error twice, once on
                // EmployeeId and once on SelectedEmployee, so both bindings report it.
                if (ProcessEmployeeOption == 1)
                {
                    if (!EmployeeId.HasValue)
                    {
                        modifiedResults.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => EmployeeId), Severity.Error, API.Enums.UIValidationCode.NoEmployeeIdentifier));
                        modifiedResults.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => SelectedEmployee), Severity.Error, API.Enums.UIValidationCode.NoEmployeeIdentifier));                       
                    }                  
                }
            }

            // Payment frequency validation.
            if (string.IsNullOrEmpty(wrappedPropertyName) || wrappedPropertyName == ObjectDescriber.GetName(() => PaymentFrequency))
            {
                // A OneTime frequency adds only an Information-severity message.
                if (PaymentFrequency == EmployeePaymentFrequency.OneTime)
                {
                    modifiedResults.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => PaymentFrequency), Severity.Information,
                            API.Enums.UIValidationCode.OneTimePayFrequencyWarning));
                }
            }

            return modifiedResults;
        }
        #endregion
    }
}
