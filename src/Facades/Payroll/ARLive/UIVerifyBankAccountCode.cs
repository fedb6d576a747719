/*
 * Wraps a bank account verification code for the UI and makes it a required field. It does this by
 * adding a string-required rule on VerificationCode to whatever rules the base object supplies.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System.Linq;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ARLive
{
    public class UIVerifyBankAccountCode : UIObject<IUIVerifyBankAccountCode>
    {
        public UIVerifyBankAccountCode(IUIVerifyBankAccountCode entity) : base(entity)
        {
        }

        public string VerificationCode
        {
            get { return BusinessObject.VerificationCode; }
            set { BusinessObject.VerificationCode = value; }
        }

        protected override
            IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var baseRules = base.ExtendUIRules(uiRules);
            // The property name is resolved from the property expression rather than written as a
            // literal string.
            var additions = ObjectDescriber.GetName(() => VerificationCode);

            var list = new List<IUIBusinessRuleDescriptor>();
            // A null result from the base is treated as no rules, so the returned list always
            // contains at least the added rule.
            if (baseRules != null)
            {
                list.AddRange(baseRules);
            }
            // The same rule key is passed for both string arguments, and no rule parameters are
            // supplied.
            list.Add(new UIBusinessRuleDescriptor(GetType(), additions, "CommonBusinessRules.StringRequired",
                "CommonBusinessRules.StringRequired", Enumerable.Empty<RuleParameter>()));
            return list;
        }
    }
}
