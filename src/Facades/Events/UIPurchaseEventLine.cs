/*
 * Wraps one purchase event line so the UI can treat it as a general, professional or miscellaneous
 * line. The base class holds a single business object, and each typed `BusinessObject` view casts
 * it to the requested interface. A view returns null when the object does not implement that
 * interface. Validation rules from all three interfaces are merged before they are converted to UI
 * rules. `Date` works only through the professional view, so lines of other kinds have no date and
 * ignore writes to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseEventLine : UIPurchaseEventFinancialLine,
        IUIEntity<IPurchaseEventMiscellaneousLine>,
        IUIEntity<IPurchaseEventProfessionalLine>,
        IUIEntity<IPurchaseEventLine>, IUIDateLine
    {
        public UIPurchaseEventLine()
        {
            // Make parameterless constructor explicit for all UI classes
        }

        public UIPurchaseEventLine(IPurchaseEventLine purchaseEventLine)
            : base(purchaseEventLine)
        {
        }

        public UIPurchaseEventLine(IPurchaseEventProfessionalLine purchaseEventLine)
            : base(purchaseEventLine)
        {
        }

        public UIPurchaseEventLine(IPurchaseEventMiscellaneousLine purchaseEventLine)
            : base(purchaseEventLine)
        {
        }

        /// <summary>
        /// Rules are gathered for all three line interfaces, whichever one the wrapped object
        /// actually implements, and then converted for `uiObjectType`.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
        {
            var miscellaneousRules = ValidationService.GetValidationRules(typeof(IPurchaseEventMiscellaneousLine));
            var professionalRules = ValidationService.GetValidationRules(typeof(IPurchaseEventProfessionalLine));
            var eventRules = ValidationService.GetValidationRules(typeof(IPurchaseEventLine));

            // Union already drops duplicates by default equality, and Distinct repeats that on the
            // combined sequence.
            var allEventRelatedRules = miscellaneousRules.Union(professionalRules).Union(eventRules).Distinct();

            return UIRuleConversion.ConvertBusRulesToUIRules(uiObjectType, allEventRelatedRules);
        }

        #region IUIObject<IPurchaseEventLine> Members

        /// <summary>
        /// Each explicit accessor uses `as`, so it yields null instead of throwing when the wrapped
        /// object lacks that interface.
        /// </summary>
        IPurchaseEventLine IUIObject<IPurchaseEventLine>.BusinessObject
        {
            get { return BusinessObject as IPurchaseEventLine; }
        }

        IPurchaseEventMiscellaneousLine IUIObject<IPurchaseEventMiscellaneousLine>.BusinessObject
        {
            get { return BusinessObject as IPurchaseEventMiscellaneousLine; }
        }

        IPurchaseEventProfessionalLine IUIObject<IPurchaseEventProfessionalLine>.BusinessObject
        {
            get { return BusinessObject as IPurchaseEventProfessionalLine; }
        }
        #endregion

        #region IUIContextInjector<IPurchaseEventLine> Members

        /// <summary>
        /// The three overloads forward to the base injection, which lets callers holding any of the
        /// three interface types inject directly.
        /// </summary>
        public void InjectBusinessObject(IPurchaseEventLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public void InjectBusinessObject(IPurchaseEventMiscellaneousLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public void InjectBusinessObject(IPurchaseEventProfessionalLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
        #endregion

        #region IUIDateLine Members

        /// <summary>
        /// Date is read and written only through the professional-line view: the getter returns
        /// null and the setter does nothing when that view is null.
        /// </summary>
        public DateTime? Date
        {
            get { return ((IUIObject<IPurchaseEventProfessionalLine>)this).BusinessObject?.Date; }
            // The stored value keeps its ticks but its Kind is reset to Unspecified, for example a
            // UTC value becomes the same clock time with no zone, and no conversion takes place.
            set
            {
                if (((IUIObject<IPurchaseEventProfessionalLine>)this).BusinessObject == null)
                {
                    return;
                }

                ((IUIObject<IPurchaseEventProfessionalLine>)this).BusinessObject.Date = value != null ? DateTime.SpecifyKind(value.Value, DateTimeKind.Unspecified) : (DateTime?)null;
            }
        }
        #endregion

        /// <summary>
        /// The account and date cells are editable except on header or subtotal lines, as reported
        /// by the base-class flag.
        /// </summary>
        public bool IsAccountUiEditable => !IsHeaderOrSubtotalLine;

        public bool IsDateUiEditable => !IsHeaderOrSubtotalLine;
    }
}
