/*
 * Wraps one sale-event line business object for the UI so that it can be used as a general,
 * miscellaneous or professional line. Each typed view casts the single inherited BusinessObject
 * with `as`, so a view is null when the wrapped object lacks that interface. Validation rules from
 * all three interfaces are merged before they are converted to UI rules. Date reaches the data
 * only through the professional view.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Core.BC;
using VALNEVIK.Huxley.UI.API.Api;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.Events;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Model.Interfaces;


namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public class UISaleEventLine : UISaleEventFinancialLine,
		IUIEntity<ISaleEventMiscellaneousLine>, 
		IUIEntity<ISaleEventProfessionalLine>, 
		IUIEntity<ISaleEventLine>,
        IUIDateLine
	{
		/// <summary>
		/// Holds the wrapped object typed as ISaleEventLine. It is null when the object does not
		/// implement that interface.
		/// </summary>
		ISaleEventLine _saleLine;

		public UISaleEventLine()
			: base()
		{

		}

		public UISaleEventLine(ISaleEventLine saleEventLine)
			: base(saleEventLine)
		{
		}

		public UISaleEventLine(ISaleEventProfessionalLine saleEventLine)
			: base(saleEventLine)
		{
		}

		public UISaleEventLine(ISaleEventMiscellaneousLine saleEventLine)
			: base(saleEventLine)
		{
		}

        /// <summary>
        /// Rules are gathered for all three interfaces because any of them may be wrapped. A null
        /// lookup becomes an empty sequence, so each Union call always receives a sequence.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
        {
            var miscRules = ValidationService.GetValidationRules(typeof(ISaleEventMiscellaneousLine)) ?? Enumerable.Empty<VALNEVIK.Huxley.API.Core.Validation.IBusinessRuleDescriptor>();
            var proRules = ValidationService.GetValidationRules(typeof(ISaleEventProfessionalLine)) ?? Enumerable.Empty<VALNEVIK.Huxley.API.Core.Validation.IBusinessRuleDescriptor>();
            var lineRules = ValidationService.GetValidationRules(typeof(ISaleEventLine)) ?? Enumerable.Empty<VALNEVIK.Huxley.API.Core.Validation.IBusinessRuleDescriptor>();

            // Union keeps the first copy of descriptors that compare equal, so a rule registered
            // for two interfaces is converted only once.
            var rules = miscRules.Union(proRules).Union(lineRules).Distinct();

            return UIRuleConversion.ConvertBusRulesToUIRules(uiObjectType, rules);
        }

        protected override void OnBusinessObjectChanged()
		{
			base.OnBusinessObjectChanged();

			// This runs after the base handler on every change, so the cached line cannot keep
			// pointing at a replaced object.
			_saleLine = BusinessObject as ISaleEventLine;
		}
		ISaleEventLine IUIObject<ISaleEventLine>.BusinessObject
		{
			get
			{
				return BusinessObject as ISaleEventLine;
			}
		}
		ISaleEventMiscellaneousLine IUIObject<ISaleEventMiscellaneousLine>.BusinessObject
		{
			get
			{
				return BusinessObject as ISaleEventMiscellaneousLine;
			}
		}
		ISaleEventProfessionalLine IUIObject<ISaleEventProfessionalLine>.BusinessObject
		{
			get
			{
				return BusinessObject as ISaleEventProfessionalLine;
			}
		}
		/// <summary>
		/// These overloads hide the base method with new and forward to it, giving each line
		/// interface its own typed entry point.
		/// </summary>
		public new void InjectBusinessObject(ISaleEventLine businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}

		public new void InjectBusinessObject(ISaleEventMiscellaneousLine businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}

		public new void InjectBusinessObject(ISaleEventProfessionalLine businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}

        /// <summary>
        /// Only professional lines expose a date here: for other line kinds the getter returns null
        /// and the setter does nothing.
        /// </summary>
        public DateTime? Date
        {
            get
            {
                var line = ((IUIObject<ISaleEventProfessionalLine>)this).BusinessObject;

                if (line != null)
                {
                    return line.Date;
                }

                return null;
            }

            set
            {
                var line = ((IUIObject<ISaleEventProfessionalLine>)this).BusinessObject;

                if (line != null)
                {
                    // SpecifyKind relabels the value without shifting the clock, so a UTC 14:30 is
                    // stored as an Unspecified 14:30; a null value clears the date.
                    line.Date = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Unspecified) : default(DateTime?);
                }
            }
        }
    }
}
