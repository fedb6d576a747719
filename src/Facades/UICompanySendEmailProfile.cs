/*
 * Wraps the company's send-email settings for the UI, passing each property through to the
 * business object. Validation adds its own errors to the base results: the from name and reply-to
 * address are required, and the reply-to and CC addresses must match a simple address pattern when
 * present. LinkOnly and LinkAndAttachment are derived from SendEmailOption.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Notification;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades
{
    public class UICompanySendEmailProfile : UIObject<ICompanySendEmailProfile>, IUICompanySendEmailProfile
    {
        public UICompanySendEmailProfile(ICompanySendEmailProfile companySendEmailProfile) : base(companySendEmailProfile) { }

        public string FromName
        {
            get { return BusinessObject.FromName; }
            set { BusinessObject.FromName = value; }
        }

        public string ReplyToEmail
        {
            get { return BusinessObject.ReplyToEmail; }
            set { BusinessObject.ReplyToEmail = value; }
        }

        public bool Ccme
        {
            get { return BusinessObject.Ccme; }
            set { BusinessObject.Ccme = value; }
        }

        public string CctoEmail
        {
            get { return BusinessObject.CctoEmail; }
            set { BusinessObject.CctoEmail = value; }
        }

        public ContentDelivery SendEmailOption
        {
            get { return BusinessObject.SendEmailOption; }
            set
            {
                BusinessObject.SendEmailOption = value;
            }
        }
        
        protected override IEnumerable<IUIValidationResult>
        ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            // Base results come first and the checks below add to them; a whitespace-only
            // ReplyToEmail gets both the required error and the format error, because it is blank
            // but not empty.
            var uiResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            if (string.IsNullOrWhiteSpace(FromName))
            {
                uiResults.Add(new UIValidationResult(this, "FromName", VALNEVIK.Huxley.API.Core.Validation.Severity.Error,
                    UIValidationCode.SendEmailSettingsFromNotValid, null));
            }

            if (string.IsNullOrWhiteSpace(ReplyToEmail))
            {
                uiResults.Add(new UIValidationResult(this, "ReplyToEmail", VALNEVIK.Huxley.API.Core.Validation.Severity.Error,
                    UIValidationCode.SendEmailSettingsReplyToNotValid, null));
            }

            if (!string.IsNullOrEmpty(ReplyToEmail) && !IsEmailFormRegexMatch(ReplyToEmail))
            {
                uiResults.Add(new UIValidationResult(this, "ReplyToEmail", VALNEVIK.Huxley.API.Core.Validation.Severity.Error,
                    UIValidationCode.SendEmailSettingsEmailAddress, null));
            }

            // CC is optional: an empty value adds no error, but a non-empty one must match the
            // pattern.
            if (!string.IsNullOrEmpty(CctoEmail) && !IsEmailFormRegexMatch(CctoEmail))
            {
                uiResults.Add(new UIValidationResult(this, "CctoEmail", VALNEVIK.Huxley.API.Core.Validation.Severity.Error,
                    UIValidationCode.SendEmailSettingsEmailAddress, null));
            }

            return uiResults;
        }

        private bool IsEmailFormRegexMatch(string email)
        {
            if (string.IsNullOrEmpty(email))
                return true;

            if (Regex.IsMatch(email, @"^([a-zA-Z0-9_\-\.]+)@(([0-9]{1,3}" +
                    @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))" +
                    @"([a-zA-Z]{2,63}|[0-9]{1,3})$", RegexOptions.IgnoreCase))
                return true;

            return false;
        }

        public IList<IUIValidationResult> Validate()
        {
            // Materializes the validation results into a list.
            return ValidationResults().ToList();
        }

        public bool LinkOnly
        {
            get { return SendEmailOption == ContentDelivery.Link; }
        }

        public bool LinkAndAttachment
        {
            // True for any SendEmailOption other than ContentDelivery.Link, not only a specific
            // link-and-attachment value.
            get { return !LinkOnly; }
        }
    }
}
