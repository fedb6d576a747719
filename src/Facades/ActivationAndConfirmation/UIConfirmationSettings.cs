/*
 * Wraps ConfirmationSettings for a confirmation screen. Most properties pass straight through to
 * the wrapped object. SerialNumber is read-only and formatted from the stored normalised value.
 * LokenFilePath raises a UI change only when its value differs. ShowProgressBar is view state kept
 * here, and ShowConfirmationDetails is its inverse. The phone confirmation properties delegate to
 * the settings object, which chooses between the confirmation code and the data file id.
 */
using System.Linq.Expressions;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.ActivationAndConfirmation
{
    public class UIConfirmationSettings : UIObject<ConfirmationSettings>, IConfirmationSettings
    {
        private bool _ShowProgressBar;

        public UIConfirmationSettings(ConfirmationSettings busObj) : base(busObj)
        {
        }

        #region IConfirmationSettings

        [BusinessEntityPropertyMapping(typeof (ConfirmationSettings), "LokenFilePath")]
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
                // The notification name is taken from a lambda over the property rather than a
                // string literal.
                InvokeUIPropertyChanged(ObjectDescriber.GetName<UIConfirmationSettings, string>(t => t.LokenFilePath));
            }
        }

        public string SerialNumber
        {
            // Formatted on each read from the normalised value in the wrapped settings.
            get { return FormattingUtility.FormatNormalisedSerialNumber(BusinessObject.SerialNumber); }
        }

        public bool AutomaticConfirmation
        {
            get { return BusinessObject.AutomaticConfirmation; }

            set { BusinessObject.AutomaticConfirmation = value; }
        }

        public ConfirmationOptions ConfirmationOption
        {
            get { return BusinessObject.ConfirmationOption; }

            set { BusinessObject.ConfirmationOption = value; }
        }

        public int RemainingDays
        {
            get { return BusinessObject.RemainingDays; }

            // Unlike UIActivationSettings, this wrapper lets RemainingDays be set.
            set { BusinessObject.RemainingDays = value; }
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
        public bool ShowConfirmationDetails
        {
            get { return !ShowProgressBar; }
        }

        public bool UseConfirmationCodeWhenConfirmByPhone
        {
            // True when the wrapped DataFileId is 0.
            get { return BusinessObject.UseConfirmationCodeWhenConfirmByPhone; }
        }

        public string ConfirmationCodeOrDataFileId
        {
            // Returns the confirmation code when DataFileId is 0, and otherwise the id as text.
            get { return BusinessObject.ConfirmationCodeOrDataFileId; }
        }
    }
}
