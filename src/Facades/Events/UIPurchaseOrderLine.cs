/*
 * Wraps one purchase order line for the UI, exposing it as a general, professional or
 * miscellaneous line through typed casts of the single object held by the base. Validation rules
 * for all three interfaces are merged and converted together. Whenever the base reports a
 * business-object change, the override refreshes a cached `IPurchaseOrderLine` view after the base
 * handling has run. `Date` exists only for professional lines. Non-null values written to it are
 * normalized to an unspecified kind through `DateUtility`.
 */
#region

using System.Collections.Generic;
using System.Linq;
using System;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.Utilities;
#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPurchaseOrderLine : UIPurchaseOrderFinancialLine,
                                        IUIEntity<IPurchaseOrderMiscellaneousLine>,
                                        IUIEntity<IPurchaseOrderProfessionalLine>,
                                        IUIEntity<IPurchaseOrderLine>, IUIDateLine
    {
        /// <summary>
        /// Recomputed in OnBusinessObjectChanged; holds null when the wrapped object is not an
        /// `IPurchaseOrderLine`.
        /// </summary>
        private IPurchaseOrderLine _purchaseLine;

        public UIPurchaseOrderLine()
        {
            // Make parameter-less constructor explicit for all UI classes
        }

        public UIPurchaseOrderLine(IPurchaseOrderLine purchaseOrderLine)
            : base(purchaseOrderLine)
        {
        }

        public UIPurchaseOrderLine(IPurchaseOrderProfessionalLine purchaseOrderLine)
            : base(purchaseOrderLine)
        {
        }

        public UIPurchaseOrderLine(IPurchaseOrderMiscellaneousLine purchaseOrderLine)
            : base(purchaseOrderLine)
        {
        }

        /// <summary>
        /// Collects rules for every purchase order line interface, whatever the wrapped object
        /// implements, so all of them are converted for `uiObjectType`.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
        {
            var miscellaneousRules = ValidationService.GetValidationRules(typeof(IPurchaseOrderMiscellaneousLine));
            var professionalRules = ValidationService.GetValidationRules(typeof(IPurchaseOrderProfessionalLine));
            var eventRules = ValidationService.GetValidationRules(typeof(IPurchaseOrderLine));

            var allEventRelatedRules = miscellaneousRules.Union(professionalRules).Union(eventRules).Distinct();
            return UIRuleConversion.ConvertBusRulesToUIRules(uiObjectType, allEventRelatedRules);
        }


        /// <summary>
        /// The base handling runs first, and the cache is then taken from the current
        /// BusinessObject, so the cache reflects whatever the base has just set.
        /// </summary>
        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            _purchaseLine = (BusinessObject as IPurchaseOrderLine);
        }


        #region IUIContextInjector<IPurchaseOrderLine> Members

        /// <summary>
        /// Each overload passes its argument unchanged to the base injection, one per interface
        /// that callers may hold.
        /// </summary>
        public void InjectBusinessObject(IPurchaseOrderLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public void InjectBusinessObject(IPurchaseOrderMiscellaneousLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public void InjectBusinessObject(IPurchaseOrderProfessionalLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
        #endregion

        #region IUIObject<IPurchaseOrderLine> Members

        /// <summary>
        /// The `as` casts return null rather than throwing when the wrapped object does not
        /// implement the requested interface.
        /// </summary>
        IPurchaseOrderLine IUIObject<IPurchaseOrderLine>.BusinessObject
        {
            get { return BusinessObject as IPurchaseOrderLine; }
        }

        IPurchaseOrderMiscellaneousLine IUIObject<IPurchaseOrderMiscellaneousLine>.BusinessObject
        {
            get { return BusinessObject as IPurchaseOrderMiscellaneousLine; }
        }

        IPurchaseOrderProfessionalLine IUIObject<IPurchaseOrderProfessionalLine>.BusinessObject
        {
            get { return BusinessObject as IPurchaseOrderProfessionalLine; }
        }
        #endregion

        #region IUIDateLine Members

        /// <summary>
        /// Only professional lines carry a date; for any other line the getter returns null and the
        /// setter is ignored.
        /// </summary>
        public DateTime? Date
        {
            get
            {
                // The professional view is fetched once into a local, so the null check and the
                // read use the same result.
                var professionalLine = (this as IUIObject<IPurchaseOrderProfessionalLine>).BusinessObject;
                return professionalLine != null ? professionalLine.Date : null;
            }
            set
            {
                var professionalLine = (this as IUIObject<IPurchaseOrderProfessionalLine>).BusinessObject;
                if (professionalLine != null)
                {
                    // A null value is stored as null; any other value goes through
                    // `DateUtility.ToKind` with `DateTimeKind.Unspecified` before it is assigned.
                    professionalLine.Date = value != null ? DateUtility.ToKind(value, DateTimeKind.Unspecified) : (DateTime?)null;
                }
            }
        }
        #endregion
    }
}
