/*
 * Wraps an identity entity for a sign-in form. UserName and Password read and write straight
 * through to the wrapped entity, and RememberMe is kept only on this wrapper. ExtendUIRules keeps
 * any base rules and adds required-string rules for UserName and Password.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Authorisation.ARLive
{
    public class UIValnevikIdentity : UIObject<IValnevikIdentity>
    {
        public UIValnevikIdentity(IValnevikIdentity identity) : base(identity)
        {
        }

        public string UserName
        {
            get { return BusinessObject.UserName; }
            set { BusinessObject.UserName = value; }
        }

        public string Password
        {
            get { return BusinessObject.Password; }
            set { BusinessObject.Password = value; }
        }

        /// <summary>
        /// Kept on the wrapper only. It is not written to the wrapped identity.
        /// </summary>
        public bool RememberMe { get; set; }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(
            IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var rules = base.ExtendUIRules(uiRules);
            var uiRulesList = new List<IUIBusinessRuleDescriptor>();

            if (rules != null)
            {
                uiRulesList.AddRange(rules);
            }

            // These rules name their properties as string literals, so they must match UserName
            // and Password exactly.
            uiRulesList.Add(new UIBusinessRuleDescriptor(GetType(), "UserName",
                "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired", Enumerable.Empty<RuleParameter>()));
            uiRulesList.Add(new UIBusinessRuleDescriptor(GetType(), "Password",
                "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired", Enumerable.Empty<RuleParameter>()));

            return uiRulesList;
        }
    }
}
