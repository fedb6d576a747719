/*
 * Wraps one purchase quote line for the UI as a general, professional or miscellaneous line,
 * casting the single object held by the base for each typed view. Validation rules for all three
 * interfaces are merged before conversion. A cached `IPurchaseQuoteLine` view is refreshed after
 * each business-object change. The professional and miscellaneous injection overloads cast their
 * argument to `IPurchaseQuoteLine` before passing it on. `Date` reads and writes only through the
 * professional view.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.Utilities;
#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseQuoteLine : UIPurchaseQuoteFinancialLine,
                                        IUIEntity<IPurchaseQuoteMiscellaneousLine>,
                                        IUIEntity<IPurchaseQuoteProfessionalLine>,
                                        IUIEntity<IPurchaseQuoteLine>, IUIDateLine
    {
        /// <summary>
        /// Set in OnBusinessObjectChanged from the current BusinessObject; it is null when that
        /// object is not an `IPurchaseQuoteLine`.
        /// </summary>
        private IPurchaseQuoteLine _purchaseLine;

        public UIPurchaseQuoteLine()
        {
            // Make parameter-less constructor explicit for all UI classes
        }

        public UIPurchaseQuoteLine(IPurchaseQuoteLine purchaseQuoteLine)
            : base(purchaseQuoteLine)
        {
        }

        public UIPurchaseQuoteLine(IPurchaseQuoteMiscellaneousLine purchaseQuoteLine)
            : base(purchaseQuoteLine)
        {
        }

        public UIPurchaseQuoteLine(IPurchaseQuoteProfessionalLine purchaseQuoteLine)
            : base(purchaseQuoteLine)
        {
        }

        /// <summary>
        /// Rules for all three quote line interfaces are unioned, so validation covers every
        /// interface the wrapper exposes, whichever one the object implements.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
        {
            var miscellaneousRules = ValidationService.GetValidationRules(typeof(IPurchaseQuoteMiscellaneousLine));
            var professionalRules = ValidationService.GetValidationRules(typeof(IPurchaseQuoteProfessionalLine));
            var eventRules = ValidationService.GetValidationRules(typeof(IPurchaseQuoteLine));

            var allEventRelatedRules = miscellaneousRules.Union(professionalRules).Union(eventRules).Distinct();
            return UIRuleConversion.ConvertBusRulesToUIRules(uiObjectType, allEventRelatedRules);
        }

        /// <summary>
        /// Runs the base handling first, then refreshes the cached view from the object now held.
        /// </summary>
        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            _purchaseLine = BusinessObject as IPurchaseQuoteLine;
        }

        /// <summary>
        /// Adds nothing to the base behavior; the hook receives the incoming object typed as
        /// `IPurchaseQuoteLineBase`.
        /// </summary>
        protected override void OnBusinessObjectChanging(IPurchaseQuoteLineBase objectToInject)
        {
            base.OnBusinessObjectChanging(objectToInject);
        }

        #region IUIObject<IPurchaseQuoteLine> Members

        /// <summary>
        /// Each accessor uses `as`, giving null instead of an exception when the wrapped object
        /// lacks that interface.
        /// </summary>
        IPurchaseQuoteLine IUIObject<IPurchaseQuoteLine>.BusinessObject
        {
            get { return BusinessObject as IPurchaseQuoteLine; }
        }

        IPurchaseQuoteMiscellaneousLine IUIObject<IPurchaseQuoteMiscellaneousLine>.BusinessObject
        {
            get { return BusinessObject as IPurchaseQuoteMiscellaneousLine; }
        }

        IPurchaseQuoteProfessionalLine IUIObject<IPurchaseQuoteProfessionalLine>.BusinessObject
        {
            get { return BusinessObject as IPurchaseQuoteProfessionalLine; }
        }
        #endregion

        #region IUIContextInjector<IPurchaseQuoteLine> Members

        public void InjectBusinessObject(IPurchaseQuoteLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// The argument is cast with `as`, so an object that is not also an `IPurchaseQuoteLine`
        /// reaches the base as null.
        /// </summary>
        public void InjectBusinessObject(IPurchaseQuoteProfessionalLine businessObject)
        {
            base.InjectBusinessObject(businessObject as IPurchaseQuoteLine);
        }

        public void InjectBusinessObject(IPurchaseQuoteMiscellaneousLine businessObject)
        {
            base.InjectBusinessObject(businessObject as IPurchaseQuoteLine);
        }
        #endregion

        #region IUIDateLine Members

        /// <summary>
        /// Only professional lines carry a date; otherwise the getter returns null and the setter
        /// leaves the object untouched.
        /// </summary>
        public DateTime? Date
        {
            get
            {
                // Each reference re-casts `this` and re-reads BusinessObject, so the check and the
                // read each perform the `as` cast.
                return (this as IUIObject<IPurchaseQuoteProfessionalLine>).BusinessObject != null ? (this as IUIObject<IPurchaseQuoteProfessionalLine>).BusinessObject.Date : null;
            }

            set
            {
                // Null is stored as null; any other value passes through `DateUtility.ToKind` with
                // an unspecified kind.
                if ((this as IUIObject<IPurchaseQuoteProfessionalLine>).BusinessObject != null)
                {
                    (this as IUIObject<IPurchaseQuoteProfessionalLine>).BusinessObject.Date = value != null ? DateUtility.ToKind(value, DateTimeKind.Unspecified) : (DateTime?)null;
                }
            }
        }
        #endregion
    }
}
