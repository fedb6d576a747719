/*
 * Wraps ActivationSettings for an activation screen, passing most properties through to the
 * wrapped object. SerialNumber is normalised on write and raises a UI change only when the
 * normalised value differs. LokenFilePath likewise notifies only on a real change. ShowProgressBar
 * is view state kept in this class, and ShowActivationDetails is its inverse. ExtendUIRules
 * appends a regular-expression validation rule for SerialNumber after whatever rules the base
 * supplies.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.ActivationAndConfirmation
{
    public class UIActivationSettings : UIObject<ActivationSettings>, IActivationSettings
    {
        /// <summary>
        /// This name is used both for the SerialNumber change notification and for the validation
        /// rule, so it must match the property's name.
        /// </summary>
        private const string SerialNumberPropertyName = "SerialNumber";
        private const string SerialNumberRegularExpression = @"^(\d{12})$";
        private bool _ShowProgressBar;

        public UIActivationSettings(ActivationSettings busObj) : base(busObj)
        {
        }

        #region IActivationSettings

        [BusinessEntityPropertyMapping(typeof (ActivationSettings), "SerialNumber")]
        public string SerialNumber
        {
            get { return BusinessObject.SerialNumber; }
            set
            {
                // Comparing the normalised value means input that normalises to the stored value
                // raises no change notification.
                var val = FormattingUtility.NormaliseSerialNumber(value);

                if (BusinessObject.SerialNumber != val)
                {
                    BusinessObject.SerialNumber = val;
                    InvokeUIPropertyChanged(SerialNumberPropertyName);
                }
            }
        }

        public bool AutomaticConfirmation
        {
            get { return BusinessObject.AutomaticConfirmation; }

            // Writes straight to the wrapped settings. No property change is raised here.
            set { BusinessObject.AutomaticConfirmation = value; }
        }

        public ActivationOptions ActivationOption
        {
            get { return BusinessObject.ActivationOption; }

            set { BusinessObject.ActivationOption = value; }
        }

        /// <summary>
        /// Read-only at this level even though the wrapped settings allow it to be set.
        /// </summary>
        public int RemainingDays
        {
            get { return BusinessObject.RemainingDays; }
        }

        public string Loken
        {
            get { return BusinessObject.Loken; }

            set { BusinessObject.Loken = value; }
        }

        #endregion

        public bool ShowProgressBar
        {
            get { return _ShowProgressBar; }
            set
            {
                // The early return means ShowProgressBar is only announced as changed when its
                // value actually flips.
                if (_ShowProgressBar == value)
                {
                    return;
                }
                _ShowProgressBar = value;
                OnPropertyChanged("ShowProgressBar");
            }
        }

        /// <summary>
        /// Always the inverse of ShowProgressBar. The DependsOn attribute links it to that
        /// property's change.
        /// </summary>
        [DependsOn("ShowProgressBar")]
        public bool ShowActivationDetails
        {
            get { return !ShowProgressBar; }
        }

        [BusinessEntityPropertyMapping(typeof (ActivationSettings), "LokenFilePath")]
        public string LokenFilePath
        {
            get { return BusinessObject.LokenFilePath; }
            set
            {
                if (BusinessObject.LokenFilePath == value)
                {
                    return;
                }
                BusinessObject.LokenFilePath = value;
                // The notification name comes from a lambda over the property rather than a string
                // literal.
                InvokeUIPropertyChanged(ObjectDescriber.GetName<UIActivationSettings, string>(t => t.LokenFilePath));
            }
        }

        /// <summary>
        /// Copies the base rules into a new list and appends one rule on SerialNumber. The rule's
        /// pattern expects three groups of four digits separated by single spaces, such as "1234
        /// 5678 9012".
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            IEnumerable<IUIBusinessRuleDescriptor> rules = base.ExtendUIRules(uiRules);
            var uiRulesList = new List<IUIBusinessRuleDescriptor>();

            // A null result from the base is tolerated. In that case the list holds only the
            // serial number rule.
            if (rules != null)
            {
                uiRulesList.AddRange(rules);
            }

            uiRulesList.Add(new UIBusinessRuleDescriptor(GetType(), SerialNumberPropertyName,
                "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch", new List<RuleParameter>()
                                                                                                                {
                                                                                                                    new RuleParameter()
                                                                                                                    {
                                                                                                                        Name = string.Empty,
                                                                                                                        Value = "\\d{4}\\ \\d{4}\\ \\d{4}"
                                                                                                                    }
                                                                                                                }));
            return uiRulesList;
        }
    }
}
