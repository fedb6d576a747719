/*
 * Wraps ChangeSerialNumberSettings for a change serial number form. Both serial numbers are stored
 * normalised through FormattingUtility. OldSerialNumber is formatted again when read, while
 * SerialNumber is returned as stored and shown formatted through SerialNumberFormatted. The
 * SerialNumber validation rule is built once and cached, and ExtendUIRules adds the base rules to
 * it. The internal checks SerialNumberFailsRegexMatch and SameSerialNumber compare normalised
 * values, and ReturnStatus starts as None.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.ActivationAndConfirmation
{
    public class UIChangeSerialNumberSettings : UIObject<ChangeSerialNumberSettings>, IChangeSerialNumberSettings
    {
        /// <summary>
        /// Used as the mapping name, the notification name and the rule target, so it must match
        /// the SerialNumber property.
        /// </summary>
        private const string SerialNumberPropertyName = "SerialNumber";
        private const string SerialNumberRegularExpression = @"^(\d{12})$";

        /// <summary>
        /// Created lazily by UiRules on first access.
        /// </summary>
        private List<IUIBusinessRuleDescriptor> _uiRules;

        public UIChangeSerialNumberSettings(ChangeSerialNumberSettings busObj) : base(busObj)
        {
            //initialise default enum value
            ReturnStatus = ChangeSerialNumberReturnStatus.None;
        }

        [BusinessEntityPropertyMapping("OldSerialNumber")]
        public string OldSerialNumber
        {
            get
            {
                // The number is stored normalised and shown formatted. Null stays null instead of
                // being passed to the formatter.
                return BusinessObject.OldSerialNumber == null
                    ? null
                    : FormattingUtility.FormatNormalisedSerialNumber(BusinessObject.OldSerialNumber);
            }
            // Normalised on write with no change notification.
            set { BusinessObject.OldSerialNumber = FormattingUtility.NormaliseSerialNumber(value); }
        }

        [BusinessEntityPropertyMapping(SerialNumberPropertyName)]
        public string SerialNumber
        {
            get { return BusinessObject.SerialNumber; }
            set
            {
                // Comparing after normalising means input that normalises to the stored value
                // raises no notification.
                var val = FormattingUtility.NormaliseSerialNumber(value);

                if (BusinessObject.SerialNumber == val)
                {
                    return;
                }
                BusinessObject.SerialNumber = val;

                InvokeUIPropertyChanged(SerialNumberPropertyName);
            }
        }

        public string SerialNumberFormatted
        {
            // Formatted view of the normalised stored value. It is computed on each read.
            get { return FormattingUtility.FormatNormalisedSerialNumber(SerialNumber); }
        }

        /// <summary>
        /// The base rules are appended to the cached UiRules list itself, and that same list is
        /// returned, so the serial number rule comes first.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var rules = base.ExtendUIRules(uiRules);
            if (rules != null)
            {
                UiRules.AddRange(rules);
            }

            return UiRules;
        }

        private List<IUIBusinessRuleDescriptor> UiRules
        {
            get
            {
                // Returns the cached list once it exists. Otherwise it builds the single
                // SerialNumber rule and stores it.
                if (_uiRules != null)
                {
                    return _uiRules;
                }

                _uiRules = new List<IUIBusinessRuleDescriptor>()
                    {
                        new UIBusinessRuleDescriptor(GetType(), SerialNumberPropertyName,
                            "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch", new List<RuleParameter>()
                                                                                                                                {
                                                                                                                                    new RuleParameter() {Name = string.Empty, Value = "\\d{4}\\ \\d{4}\\ \\d{4}"}
                                                                                                                                }
                            )
                    };
                return _uiRules;
            }
        }

        internal bool SerialNumberFailsRegexMatch()
        {
            // True for null, empty or whitespace, or when the stored value is not exactly twelve
            // digits. For example, "123456789012" passes, and "1234 5678 9012" fails.
            return string.IsNullOrWhiteSpace(SerialNumber) || !Regex.IsMatch(SerialNumber, SerialNumberRegularExpression);
        }

        internal bool SameSerialNumber()
        {
            // The old number is read formatted, so it is normalised again before an
            // invariant-culture comparison with the stored new number. A result of 0 means the two
            // numbers are the same.
            return string.Compare(FormattingUtility.NormaliseSerialNumber(OldSerialNumber), SerialNumber, System.StringComparison.InvariantCulture) == 0;
        }

        /// <summary>
        /// Set to None in the constructor.
        /// </summary>
        public ChangeSerialNumberReturnStatus ReturnStatus { get; set; }
    }
}
