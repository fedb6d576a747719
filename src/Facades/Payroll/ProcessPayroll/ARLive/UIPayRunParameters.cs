/*
 * Wraps pay-run parameters for the UI. It builds child wrappers for the filter and the
 * leave-in-advance settings on first access and merges their local validation into its own. The
 * leave wrapper takes its payment frequency from the filter when it is built. The
 * PayLeaveInAdvance flag lives only on this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities.Reflection;
using VALNEVIK.Huxley.API.Enums.Payroll;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIPayRunParameters : UIObject<IPayRunParameters>
    {
        /// <summary>
        /// The child wrappers are built on first access and the same instances are reused after
        /// that.
        /// </summary>
        private UIPayRunFilter _filter;
        private UIPayRunLeaveInAdvance _leaveInAdvance;
        /// <summary>
        /// These defaults are applied to the leave wrapper whenever PayLeaveInAdvance is set to
        /// false.
        /// </summary>
        private const int DefaultStandardPayPeriod = 1;
        private const int DefaultLeaveInAdvancePeriod = 0;
        /// <summary>
        /// Kept only on this wrapper, not on the business object, so it starts as false.
        /// </summary>
        private bool _payLeaveInAdvance;

        public UIPayRunParameters(IPayRunParameters parameters) : base(parameters)
        {
        }

        public UIPayRunFilter Filter
        {
            get
            {
                // Built once from the current BusinessObject.Filter and then cached.
                return _filter ?? (_filter = BuildUIObject<IPayRunFilter, UIPayRunFilter>(BusinessObject.Filter));
            }
        }

        public UIPayRunLeaveInAdvance LeaveInAdvance
        {
            get
            {
                if (_leaveInAdvance != null)
                {
                    return _leaveInAdvance;
                }

                _leaveInAdvance = BuildUIObject<IPayRunLeaveInAdvance, UIPayRunLeaveInAdvance>(BusinessObject.LeaveInAdvance);
                // The frequency is copied once, at build time, from the filter;
                // LeaveInAdvanceValidator checks the leave period against it.
                _leaveInAdvance.PaymentFrequency = BusinessObject.Filter.PaymentFrequency;

                return _leaveInAdvance;
            }
        }

        public DateTime? TaxTableRevisionDate
        {
            get { return BusinessObject.TaxTableRevisionDate; }
            set { BusinessObject.TaxTableRevisionDate = value; }
        }

        public DateTime PaymentDate
        {
            get { return BusinessObject.PaymentDate; }
            set { BusinessObject.PaymentDate = value; }
        }

        [SecondaryValidationPropertyMapping("PayPeriodEnd")]
        public DateTime PayPeriodStart
        {
            get { return BusinessObject.PayPeriodStart; }
            set { BusinessObject.PayPeriodStart = value; }
        }

        [SecondaryValidationPropertyMapping("PayPeriodStart")]
        public DateTime PayPeriodEnd
        {
            get { return BusinessObject.PayPeriodEnd; }
            set { BusinessObject.PayPeriodEnd = value; }
        }

        /// <summary>
        /// gets or sets whether or not to pay leave in advance
        /// setting false resets the standard pay period and leave in advance period
        /// to their default values.
        /// </summary>
        public bool PayLeaveInAdvance
        {
            get { return _payLeaveInAdvance; }
            set
            {
                // The reset runs on every false assignment, even when the flag is already false,
                // because it comes before the equality check.
                if (!value)
                {
                    LeaveInAdvance.StandardPayPeriod = DefaultStandardPayPeriod;
                    LeaveInAdvance.LeaveInAdvancePeriod = DefaultLeaveInAdvancePeriod;
                }

                // Notification fires only on an actual change; setting true twice raises one
                // event.
                if (_payLeaveInAdvance == value)
                {
                    return;
                }

                _payLeaveInAdvance = value;
                InvokeBindingPropertyChanged(ObjectDescriber.GetName(() => PayLeaveInAdvance));
            }
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            // Union drops duplicate results under the result type's default equality. Reading
            // Filter and LeaveInAdvance here builds the child wrappers if they have not been
            // accessed yet.
            return base.ExtendUIValidationResults(results, wrappedPropertyName)
                .Union(Filter.ValidationResultsLocal())
                .Union(LeaveInAdvance.ValidationResultsLocal());
        }
    }
}
