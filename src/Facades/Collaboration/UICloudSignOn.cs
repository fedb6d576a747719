/*
 * Holds the cloud sign-on credentials the user types and checks that both were entered. UserName
 * and Password live in private fields on this facade rather than on the wrapped object, which is
 * an empty UIDummyCloudSignOn when the parameterless constructor is used. ExtendUIRules registers
 * a required-string rule for each credential. ExtendUIValidationResults then appends one
 * warning-severity result per credential, carrying a failure code when the value is null or empty
 * and UIValidationCode.None otherwise.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Collaboration
{
    using System.Collections.Generic;

    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Framework.BusinessRules;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Interfaces;
    using VALNEVIK.Huxley.API.Core.Validation;

    public class UICloudSignOn : UIObject<IUICloudSignOn>, IUICloudSignOn
    {
        private string _userName;
        private string _password;

        #region Properties

        public string UserName
        {
            get 
            { 
                return _userName;
            }
            set 
            {
                // Raises a change notice on every assignment, even when the new value equals the
                // old one.
                _userName = value;
                this.InvokeUIPropertyChanged("UserName");
            }
        }

        public string Password
        {
            get 
            { 
                return _password;
            }
            set 
            {
                // Unlike UserName, an unchanged value returns early, so no change notice is raised
                // for it.
                if (_password == value) 
                    return;

                _password = value;
                this.InvokeUIPropertyChanged("Password");
            }
        }

        /// <summary>
        /// Auto property with no change notice and no validation rule.
        /// </summary>
        public bool RememberMe { get; set; }

        #endregion

        #region Constructor(s)

        public UICloudSignOn(IUICloudSignOn dummyObject)
            : base(dummyObject)
        {
        }
        
        /// <summary>
        /// Supplies an empty UIDummyCloudSignOn as the wrapped object; what the user enters is kept
        /// in this class's own fields, not on that object.
        /// </summary>
        public UICloudSignOn()
            : this(new UIDummyCloudSignOn())
        {
		}

        #endregion

        #region UIValidation Methods

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var baseUiRules = base.ExtendUIRules(uiRules);

            var currentRules = new List<IUIBusinessRuleDescriptor>();
            // The base may return null, so its rules are copied only when present before the two
            // required-string rules are added.
            if (baseUiRules != null)
                currentRules.AddRange(baseUiRules);

            currentRules.Add(new UIBusinessRuleDescriptor(GetType(), "UserName", "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired", new List<RuleParameter>()));
            currentRules.Add(new UIBusinessRuleDescriptor(GetType(), "Password", "CommonBusinessRules.StringRequired", "CommonBusinessRules.StringRequired", new List<RuleParameter>()));

            return currentRules;
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            // The base results are copied into a new list so the credential results can be
            // appended. Each branch below adds exactly one result per credential, so both UserName
            // and Password always get an entry: null or empty UserName gives StringRequired, null
            // or empty Password gives PasswordNotVerified, and any non-empty value gives None.
            var baseResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            // UserName
            if (string.IsNullOrEmpty(UserName))
            {
                baseResults.Add(new UIValidationResult(this, "UserName", Severity.Warn, UIValidationCode.StringRequired));
            }
            else
            {
                // Change Result to UIValidationCode.None because there is no Validation rules to check for UserName.
                baseResults.Add(new UIValidationResult(this, "UserName", Severity.Warn, UIValidationCode.None));
            }

            // Password
            if (string.IsNullOrEmpty(Password))
            {
                baseResults.Add(new UIValidationResult(this, "Password", Severity.Warn, UIValidationCode.PasswordNotVerified));
            }
            else
            {
                // Change Result to UIValidationCode.None because there is no Validation rules to check for Password.
                baseResults.Add(new UIValidationResult(this, "Password", Severity.Warn, UIValidationCode.None));
            }
            return baseResults;
        }
        #endregion
    }
}
