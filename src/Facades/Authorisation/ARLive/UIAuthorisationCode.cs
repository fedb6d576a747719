/*
 * Wraps an authorisation code entity for a UI form. Code reads and writes straight through to the
 * wrapped entity. ExtendUIRules keeps any rules from the base and adds a rule that Code must be a
 * non-empty string.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.CompanyFile;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Authorisation.ARLive
{
    public class UIAuthorisationCode : UIObject<IAuthorisationCode>
    {
        public UIAuthorisationCode(IAuthorisationCode entity) : base(entity)
        {
        }

        public string Code
        {
            get { return BusinessObject.Code; }
            set { BusinessObject.Code = value; }
        }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var rules = base.ExtendUIRules(uiRules);
            var uiRulesList = new List<IUIBusinessRuleDescriptor>();

            // A null result from the base is tolerated. In that case the list holds only the Code
            // rule.
            if (rules != null)
            {
                uiRulesList.AddRange(rules);
            }

            // The rule's property name comes from a lambda over Code rather than a string literal.
            uiRulesList.Add(new UIBusinessRuleDescriptor(GetType(), ObjectDescriber.GetName(() => Code), "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired", Enumerable.Empty<RuleParameter>()));

            return uiRulesList;
        }
    }
}
