/*
 * Presents IOAuthCredentials to a sign-in form: edits pass to the wrapped object and raise a UI
 * property change only when the value differs. Each of the two fields is declared required and
 * capped at 255 characters through ExtendUIRules. ExtendUIValidationResults repeats the length
 * check locally and tags its errors for the OAuth sign-in view.
 */
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Authorisation
{
    public class UIOAuthCredentials : UIObject<IOAuthCredentials>
    {
        /// <summary>
        /// Both limits are shared by the declared StringMaxLength rule and the local length check,
        /// so changing a constant moves both checks together.
        /// </summary>
        private const int UsernameMaxLength = 255;
        private const int PasswordMaxLength = 255;

        public UIOAuthCredentials(IOAuthCredentials credentials)
            : base(credentials)
        {
        }

        public string UserName
        {
            get { return BusinessObject.UserName; }
            set
            {
                // Equal values return early, so listeners see no change event when a binding
                // writes back the same text.
                if (BusinessObject.UserName == value)
                {
                    return;
                }

                BusinessObject.UserName = value;
                InvokeUIPropertyChanged("UserName");
            }
        }

        public string Password
        {
            get { return BusinessObject.Password; }
            set
            {
                if (BusinessObject.Password == value)
                {
                    return;
                }

                BusinessObject.Password = value;
                InvokeUIPropertyChanged("Password");
            }
        }

        /// <summary>
        /// Kept only on this wrapper; it is never passed to the wrapped credentials.
        /// </summary>
        public bool RememberMe { get; set; }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var defaultRules = base.ExtendUIRules(uiRules);
            var extendedRules = new List<IUIBusinessRuleDescriptor>();
            if (defaultRules != null) extendedRules.AddRange(defaultRules);
            // Max-length rules carry their limit as a Length parameter formatted with the
            // invariant culture, so 255 is always passed as the text "255" whatever the user's
            // locale. The base rules are copied first, and a null base result counts as no rules.
            extendedRules.Add(new UIBusinessRuleDescriptor(
                GetType(),
                "UserName",
                "CommonBusinessRules.StringMaxLength",
                "CommonBusinessRules.StringMaxLength",
                new List<RuleParameter> { new RuleParameter { Name = "Length", Value = UsernameMaxLength.ToString(System.Globalization.CultureInfo.InvariantCulture) } }));
            extendedRules.Add(new UIBusinessRuleDescriptor(
                GetType(),
                "UserName",
                "CommonBusinessRules.StringRequired",
                "CommonBusinessRules.StringRequired",
                Enumerable.Empty<RuleParameter>()));
            extendedRules.Add(new UIBusinessRuleDescriptor(
                GetType(),
                "Password",
                "CommonBusinessRules.StringMaxLength",
                "CommonBusinessRules.StringMaxLength",
                new List<RuleParameter> { new RuleParameter { Name = "Length", Value = PasswordMaxLength.ToString(System.Globalization.CultureInfo.InvariantCulture) } }));
            extendedRules.Add(new UIBusinessRuleDescriptor(
                GetType(),
                "Password",
                "CommonBusinessRules.StringRequired",
                "CommonBusinessRules.StringRequired",
                Enumerable.Empty<RuleParameter>()));
            return extendedRules;
        }

        /// <summary>
        /// Starts from the base results and adds a max-length error for each property that the base
        /// helper says should be checked on this call. A null value is skipped, leaving emptiness
        /// to the required rule. For example, a 256-character user name yields one
        /// ValueError_MaxLength error whose argument is 255, shown in the OAuthSignIn view.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var extendedValidationResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));
            if (ExtendUIValidationResultsShouldValidateProperty(wrappedPropertyName, "UserName"))
            {
                if (UserName != null && UserName.Length > UsernameMaxLength)
                {
                    extendedValidationResults.Add(new UIValidationResult(this, "UserName", Severity.Error, UIValidationCode.ValueError_MaxLength, new object[] { UsernameMaxLength }, UIViewType.OAuthSignIn));
                }
            }
            if (ExtendUIValidationResultsShouldValidateProperty(wrappedPropertyName, "Password"))
            {
                if (Password != null && Password.Length > PasswordMaxLength)
                {
                    extendedValidationResults.Add(new UIValidationResult(this, "Password", Severity.Error, UIValidationCode.ValueError_MaxLength, new object[] { PasswordMaxLength }, UIViewType.OAuthSignIn));
                }
            }
            return extendedValidationResults;
        }
    }
}
