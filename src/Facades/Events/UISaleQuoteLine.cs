/*
 * Wraps one sale-quote line business object for the UI and lets callers view it as a general,
 * miscellaneous or professional quote line. Every typed view is an `as` cast of the inherited
 * BusinessObject, yielding null when the object lacks that interface. Validation rules of the
 * three interfaces are combined and converted to UI rules. Date goes through the professional
 * view, and the typed inject overloads funnel into the ISaleQuoteLine path.
 */
using System;	
using System.Collections.Generic;
using System.Linq;

using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Api;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public class UISaleQuoteLine : UISaleQuoteFinancialLine,
		IUIEntity<ISaleQuoteMiscellaneousLine>,
		IUIEntity<ISaleQuoteProfessionalLine>,
		IUIEntity<ISaleQuoteLine>,
        IUIDateLine
	{
		/// <summary>
		/// The wrapped object typed as ISaleQuoteLine. It is refreshed after each business-object
		/// change and is null for other kinds.
		/// </summary>
		ISaleQuoteLine _saleLine;

		public UISaleQuoteLine()
			: base()
		{
		}

		public UISaleQuoteLine(ISaleQuoteLine saleQuoteLine)
			: base(saleQuoteLine)
		{
		}

		public UISaleQuoteLine(ISaleQuoteMiscellaneousLine saleQuoteLine)
			: base(saleQuoteLine)
		{
		}

		public UISaleQuoteLine(ISaleQuoteProfessionalLine saleQuoteLine)
			: base(saleQuoteLine)
		{
		}

		protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
		{
            // Each interface may carry its own rules, so all three lookups run. A null result is
            // swapped for an empty sequence so the Union chain still works.
            var miscRules = ValidationService.GetValidationRules(typeof(ISaleQuoteMiscellaneousLine)) ?? Enumerable.Empty<VALNEVIK.Huxley.API.Core.Validation.IBusinessRuleDescriptor>();
            var proRules = ValidationService.GetValidationRules(typeof(ISaleQuoteProfessionalLine)) ?? Enumerable.Empty<VALNEVIK.Huxley.API.Core.Validation.IBusinessRuleDescriptor>();
            var lineRules = ValidationService.GetValidationRules(typeof(ISaleQuoteLine)) ?? Enumerable.Empty<VALNEVIK.Huxley.API.Core.Validation.IBusinessRuleDescriptor>();

            // Union drops duplicate descriptors by equality, so a rule shared by two interfaces is
            // converted once.
            var rules = miscRules.Union(proRules).Union(lineRules).Distinct();

			return UIRuleConversion.ConvertBusRulesToUIRules(uiObjectType, rules);
		}

		protected override void OnBusinessObjectChanged()
		{
			base.OnBusinessObjectChanged();

			_saleLine = BusinessObject as ISaleQuoteLine;
		}
		ISaleQuoteLine IUIObject<ISaleQuoteLine>.BusinessObject
		{
			get
			{
				return BusinessObject as ISaleQuoteLine;
			}
		}
		ISaleQuoteMiscellaneousLine IUIObject<ISaleQuoteMiscellaneousLine>.BusinessObject
		{
			get
			{
				return BusinessObject as ISaleQuoteMiscellaneousLine;
			}
		}
		ISaleQuoteProfessionalLine IUIObject<ISaleQuoteProfessionalLine>.BusinessObject
		{
			get
			{
				return BusinessObject as ISaleQuoteProfessionalLine;
			}
		}
		public new void InjectBusinessObject(ISaleQuoteLine businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}

		public new void InjectBusinessObject(ISaleQuoteProfessionalLine businessObject)
		{
			// The cast to ISaleQuoteLine selects the base overload taking that type. An object
			// that does not also implement ISaleQuoteLine reaches it as null.
			base.InjectBusinessObject(businessObject as ISaleQuoteLine);
		}

		public new void InjectBusinessObject(ISaleQuoteMiscellaneousLine businessObject)
		{
			base.InjectBusinessObject(businessObject as ISaleQuoteLine);
		}

        public DateTime? Date
        {
            get
            {
                // Each access repeats the `as` cast. A non-professional line therefore reads as
                // null.
                if (((IUIObject<ISaleQuoteProfessionalLine>)this).BusinessObject != null)
                {
                    return ((IUIObject<ISaleQuoteProfessionalLine>)this).BusinessObject.Date;
                }
                return null;
            }

            set
            {
                // Writes happen only on professional lines. The value is passed through ToKind
                // with Unspecified, and null clears the date.
                if (((IUIObject<ISaleQuoteProfessionalLine>)this).BusinessObject != null)
                {
                    ((IUIObject<ISaleQuoteProfessionalLine>)this).BusinessObject.Date = value.HasValue ? value.ToKind(DateTimeKind.Unspecified) : default(DateTime?);
                }
            }
        }
    }
}
