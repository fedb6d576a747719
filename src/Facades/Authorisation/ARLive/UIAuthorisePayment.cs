/*
 * Wraps an IAuthorisePayment business object for the UI, exposing its user name, password and
 * authorisation code as pass-through properties and marking all three as required. The properties
 * read and write the wrapped object directly and raise no change notification. The required rules
 * are declared in ExtendUIRules so the UI framework can check them.
 */
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System.Collections.Generic;
using System.Linq;

using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Authorisation.ARLive
{
    public class UIAuthorisePayment : UIObject<IAuthorisePayment>
    {
        public UIAuthorisePayment(IAuthorisePayment entity)
            : base(entity)
        {
        }


        public string UserName
        {
            get { return BusinessObject.UserName; }
            set
            {
                BusinessObject.UserName = value;
            }
        }

        public string Password
        {
            get { return BusinessObject.Password; }
            set
            {
                BusinessObject.Password = value;
            }
        }


        public string AuthorisationCode
        {
            get { return BusinessObject.AuthorisationCode; }
            set { BusinessObject.AuthorisationCode = value; }
        }

        /// <summary>
        /// Builds the rule list by copying whatever the base class returns, treating a null result
        /// as empty, and then appending one StringRequired rule per property, so the base rules
        /// stay ahead of these three. The property names come from ObjectDescriber.GetName over a
        /// lambda rather than a literal, so renaming a property keeps its rule attached.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var defaultRules = base.ExtendUIRules(uiRules);
            var extendedRules = new List<IUIBusinessRuleDescriptor>();
            if (defaultRules != null) extendedRules.AddRange(defaultRules);

            extendedRules.Add(
                 new UIBusinessRuleDescriptor(
                     GetType(),
                     ObjectDescriber.GetName(() => UserName),
                     "CommonBusinessRules.StringRequired",
                     "CommonBusinessRules.StringRequired",
                     Enumerable.Empty<RuleParameter>()));

            extendedRules.Add(
                 new UIBusinessRuleDescriptor(
                     GetType(),
                     ObjectDescriber.GetName(() => Password),
                     "CommonBusinessRules.StringRequired",
                     "CommonBusinessRules.StringRequired",
                     Enumerable.Empty<RuleParameter>()));

            extendedRules.Add(
                 new UIBusinessRuleDescriptor(
                     GetType(),
                     ObjectDescriber.GetName(() => AuthorisationCode),
                     "CommonBusinessRules.StringRequired",
                     "CommonBusinessRules.StringRequired",
                     Enumerable.Empty<RuleParameter>()));

            return extendedRules;


        }
    }
}
