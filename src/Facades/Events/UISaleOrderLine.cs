/*
 * Wraps one sale-order line business object for the UI, so that it can be treated as a general,
 * miscellaneous or professional order line. Each typed view comes from an `as` cast of the
 * inherited BusinessObject and is null when the object lacks that interface. Rule lookup merges
 * the validation rules of all three interfaces. Date is read and written only through the
 * professional view.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using VALNEVIK.Huxley.UI.API.Api;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Core.BC;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Interfaces;


namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public class UISaleOrderLine : UISaleOrderFinancialLine,
		IUIEntity<ISaleOrderMiscellaneousLine>,
		IUIEntity<ISaleOrderProfessionalLine>,
		IUIEntity<ISaleOrderLine>,
        IUIDateLine
	{
		/// <summary>
		/// The wrapped object typed as ISaleOrderLine, recomputed on each business-object change.
		/// </summary>
		ISaleOrderLine _saleLine;

		public UISaleOrderLine()
			: base()
		{

		}

		public UISaleOrderLine(ISaleOrderLine saleOrderLine)
			: base(saleOrderLine)
		{
		}

		public UISaleOrderLine(ISaleOrderProfessionalLine saleOrderLine)
			: base(saleOrderLine)
		{
		}

		public UISaleOrderLine(ISaleOrderMiscellaneousLine saleOrderLine)
			: base(saleOrderLine)
		{
		}
		protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
		{
            // rules can come from any implementations of ISaleOrderLine
            var miscRules = ValidationService.GetValidationRules(typeof(ISaleOrderMiscellaneousLine));
            var proRules = ValidationService.GetValidationRules(typeof(ISaleOrderProfessionalLine));
            var lineRules = ValidationService.GetValidationRules(typeof(ISaleOrderLine));

            // Union drops descriptors that compare equal, so a rule shared by several of the
            // interfaces is handed to the conversion once.
            var rules = miscRules
                .Union(proRules)
                .Union(lineRules)
                .Distinct();

            return UIRuleConversion.ConvertBusRulesToUIRules(uiObjectType, rules);
		}
        protected override void OnBusinessObjectChanged()
		{
			base.OnBusinessObjectChanged();

			// The base handler runs first. The cast then yields null if the new object is not an
			// ISaleOrderLine.
			_saleLine = BusinessObject as ISaleOrderLine;
		}
		/// <summary>
		/// Each overload hides the base method with new and forwards the object unchanged, so
		/// callers holding any of the three interfaces get a typed call.
		/// </summary>
		public new void InjectBusinessObject(ISaleOrderLine businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}

		public new void InjectBusinessObject(ISaleOrderMiscellaneousLine businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}

		public new void InjectBusinessObject(ISaleOrderProfessionalLine businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}
		ISaleOrderLine IUIObject<ISaleOrderLine>.BusinessObject
		{
			get
			{
				return BusinessObject as ISaleOrderLine;
			}
		}
		ISaleOrderMiscellaneousLine IUIObject<ISaleOrderMiscellaneousLine>.BusinessObject
		{
			get
			{
				return BusinessObject as ISaleOrderMiscellaneousLine;
			}
		}
		ISaleOrderProfessionalLine IUIObject<ISaleOrderProfessionalLine>.BusinessObject
		{
			get
			{
				return BusinessObject as ISaleOrderProfessionalLine;
			}
		}
        /// <summary>
        /// The date lives on professional lines only. On a miscellaneous line the getter gives null
        /// and the setter leaves the object untouched.
        /// </summary>
        public DateTime? Date
        {
            get
            {
                var line = ((IUIObject<ISaleOrderProfessionalLine>)this).BusinessObject;

                if (line != null)
                {
                    return line.Date;
                }

                return null;
            }

            set
            {
                var line = ((IUIObject<ISaleOrderProfessionalLine>)this).BusinessObject;

                if (line != null)
                {
                    // A value is passed through ToKind with DateTimeKind.Unspecified before
                    // storage. A null value clears the date.
                    line.Date = value.HasValue ? value.ToKind(DateTimeKind.Unspecified) : default(DateTime?);
                }
            }
        }
    }
}
