/*
 * Wraps EmployeeSelfOnboardingDetails for an onboarding form: text setters trim input, skip
 * unchanged values and raise UI property changes. Unless ForceSendingInvitationEnabled is set,
 * entering an email ticks the invitation and clearing it unticks it. A user who unticks the
 * invitation while an email exists is remembered, so later email edits leave that choice alone.
 * The invitation setter also copies its value to IsBenefitEnabled. ExtendUIValidationResults
 * checks one named property per call against required and format rules.
 */
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities.Reflection;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace VALNEVIK.Huxley.UI.Model.Facades.FlareOnboarding
{
    public class UIEmployeeSelfOnboardingDetails : UIObject<EmployeeSelfOnboardingDetails>, IEmployeeSelfOnboardingDetails
    {
        /// <summary>
        /// Matches any character that is not a letter, hyphen, space or apostrophe, so a match
        /// marks a name invalid: "O'Neil" and "Anne-Marie" pass, while "Anne2" fails.
        /// </summary>
        private const string REGEX_USERNAME_FORMAT = @"[^a-zA-Z\- ']";
        /// <summary>
        /// Accepts two mobile forms with optional single spaces between groups. One is an optional
        /// 0, then 4 and eight more digits, as in "0412 345 678" or "412345678". The other is +61
        /// followed by nine digits, as in "+61 412 345 678".
        /// </summary>
        private const string REGEX_PHONE_FORMAT = @"^0?4\d{2}\s?\d{3}\s?\d{3}$|^\+61\s?\d{3}\s?\d{3}\s?\d{3}$";

        public UIEmployeeSelfOnboardingDetails(EmployeeSelfOnboardingDetails busObj) : base(busObj)
        {
        }

        /// <summary>
        /// Set when the invitation is turned off while an email is present; while it is true, email
        /// edits stop driving InvitationEmployeeEnabled. Only this class changes it.
        /// </summary>
        public bool HasUncheckedByUser { get; private set; }

        /// <summary>
        /// When true, email edits leave the invitation flags alone and an empty email is reported
        /// as an error.
        /// </summary>
        public bool ForceSendingInvitationEnabled { get; set; }

        [BusinessEntityPropertyMapping(nameof(EmployeeSelfOnboardingDetails.EmployeeId))]
        public int? EmployeeId
        {
            get { return BusinessObject.EmployeeId; }
            set { BusinessObject.EmployeeId = value; }
        }

        [BusinessEntityPropertyMapping(nameof(EmployeeSelfOnboardingDetails.FirstName))]
        public string FirstName
        {
            get { return BusinessObject.FirstName; }
            set
            {
                // The comparison is made against the trimmed text, so typing only surrounding
                // spaces raises no change.
                if (BusinessObject.FirstName == value.Trim()) return;

                BusinessObject.FirstName = value.Trim();
                InvokeUIPropertyChanged(nameof(FirstName));
            }
        }

        [BusinessEntityPropertyMapping(nameof(EmployeeSelfOnboardingDetails.FamilyName))]
        public string FamilyName
        {
            get { return BusinessObject.FamilyName; }
            set
            {
                if (BusinessObject.FamilyName == value.Trim()) return;

                BusinessObject.FamilyName = value.Trim();
                InvokeUIPropertyChanged(nameof(FamilyName));
            }
        }

        [BusinessEntityPropertyMapping(nameof(EmployeeSelfOnboardingDetails.EmailAddress))]
        public string EmailAddress
        {
            get { return BusinessObject.EmailAddress; }
            set
            {
                if (BusinessObject.EmailAddress == value.Trim()) return;

                if (!ForceSendingInvitationEnabled)
                {
                    if (string.IsNullOrWhiteSpace(value.Trim()))
                    {
                        HasUncheckedByUser = false;
                    }

                    if (!HasUncheckedByUser)
                    {
                        // Follows the email: non-blank ticks the invitation and blank unticks it,
                        // which also sets IsBenefitEnabled through that setter.
                        InvitationEmployeeEnabled = !string.IsNullOrWhiteSpace(value);
                    }

                    if (string.IsNullOrWhiteSpace(value.Trim()))
                    {
                        HasUncheckedByUser = false;
                    }
                }

                BusinessObject.EmailAddress = value.Trim();
                InvokeUIPropertyChanged(nameof(EmailAddress));
            }
        }

        [BusinessEntityPropertyMapping(nameof(EmployeeSelfOnboardingDetails.MobilePhone))]
        public string MobilePhone
        {
            get { return BusinessObject.MobilePhone; }
            set
            {
                if (BusinessObject.MobilePhone == value.Trim()) return;

                BusinessObject.MobilePhone = value.Trim();
                InvokeUIPropertyChanged(nameof(MobilePhone));
            }
        }

        [BusinessEntityPropertyMapping(nameof(EmployeeSelfOnboardingDetails.EmploymentBasis))]
        public StpEmploymentBasis EmploymentBasis
        {
            get { return BusinessObject.EmploymentBasis; }
            set
            {
                if (BusinessObject.EmploymentBasis == value) { return; }
                BusinessObject.EmploymentBasis = value;
                InvokeUIPropertyChanged(nameof(EmploymentBasis));
            }
        }

        [BusinessEntityPropertyMapping(nameof(EmployeeSelfOnboardingDetails.EmploymentCategory))]
        public EmploymentCategory EmploymentCategory
        {
            get { return BusinessObject.EmploymentCategory; }
            set
            {
                if (BusinessObject.EmploymentCategory == value) { return; }
                BusinessObject.EmploymentCategory = value;
                InvokeUIPropertyChanged(nameof(EmploymentCategory));
            }
        }

        [BusinessEntityPropertyMapping(nameof(EmployeeSelfOnboardingDetails.InvitationEmployeeEnabled))]
        public bool InvitationEmployeeEnabled
        {
            get { return BusinessObject.InvitationEmployeeEnabled; }
            set
            {
                // Unchanged values return early, so HasUncheckedByUser and IsBenefitEnabled are
                // touched only on a real change.
                if (BusinessObject.InvitationEmployeeEnabled == value) return;

                BusinessObject.InvitationEmployeeEnabled = value;
                InvokeUIPropertyChanged(nameof(InvitationEmployeeEnabled));

                // Reads the email currently stored; turning the invitation off with an email
                // present records a user untick, while turning it on never clears that record.
                if (!string.IsNullOrWhiteSpace(EmailAddress) && !value)
                {
                    HasUncheckedByUser = true;
                }
                // The benefit flag follows the invitation flag whenever the latter changes;
                // setting IsBenefitEnabled directly does not change the invitation.
                IsBenefitEnabled = value;
            }
        }

        public bool IsEmailValidationNeeded
        {
            get { return BusinessObject.IsEmailValidationNeeded; }
            set
            {
                if (BusinessObject.IsEmailValidationNeeded == value) return;

                BusinessObject.IsEmailValidationNeeded = value;
                InvokeUIPropertyChanged(nameof(IsEmailValidationNeeded));
            }
        }

        public bool IsBenefitEnabled
        {
            get { return BusinessObject.IsBenefitEnabled; }
            set
            {
                if (BusinessObject.IsBenefitEnabled == value) return;

                BusinessObject.IsBenefitEnabled = value;
                InvokeUIPropertyChanged(nameof(IsBenefitEnabled));
            }
        }

        /// <summary>
        /// Validates only the property named by wrappedPropertyName, adding to the base results;
        /// names outside the four cases add nothing. First and family names must be non-empty and
        /// must contain only allowed characters, and the empty error takes precedence.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(
            List<IUIValidationResult> results,
            string wrappedPropertyName)
        {
            var extendedValidationResults = new List<IUIValidationResult>(
                base.ExtendUIValidationResults(results, wrappedPropertyName));

            switch (wrappedPropertyName)
            {
                case nameof(FirstName):
                    if (string.IsNullOrEmpty(FirstName))
                    {
                        extendedValidationResults.Add(new UIValidationResult(
                            this,
                            nameof(FirstName),
                            Severity.Error,
                            ValidationCodes.ValueError_Empty_FirstName,
                            null,
                            UIViewType.Invalid));
                    }
                    else if (Regex.IsMatch(FirstName, REGEX_USERNAME_FORMAT))
                    {
                        extendedValidationResults.Add(new UIValidationResult(
                            this,
                            ObjectDescriber.GetName(() => FirstName),
                            Severity.Error,
                            ValidationCodes.ValueError_Invalid_FirstName,
                            null,
                            UIViewType.Invalid));
                    }
                    break;
                case nameof(FamilyName):
                    if (string.IsNullOrEmpty(FamilyName))
                    {
                        extendedValidationResults.Add(new UIValidationResult(
                            this,
                            nameof(FamilyName),
                            Severity.Error,
                            ValidationCodes.ValueError_Empty_FamilyName,
                            null,
                            UIViewType.Invalid));
                    }
                    else if (Regex.IsMatch(FamilyName, REGEX_USERNAME_FORMAT))
                    {
                        extendedValidationResults.Add(new UIValidationResult(
                            this,
                            ObjectDescriber.GetName(() => FamilyName),
                            Severity.Error,
                            ValidationCodes.ValueError_Invalid_FamilyName,
                            null,
                            UIViewType.Invalid));
                    }
                    break;
                case nameof(EmailAddress):
                    // Email is required only when an invitation is forced or enabled, or when
                    // validation is needed. The format check runs separately but passes empty
                    // values, so an empty email gives at most the one empty error.
                    if ((ForceSendingInvitationEnabled || InvitationEmployeeEnabled || IsEmailValidationNeeded)
                        && string.IsNullOrEmpty(EmailAddress))
                    {
                        extendedValidationResults.Add(new UIValidationResult(
                            this,
                            nameof(EmailAddress),
                            Severity.Error,
                            ValidationCodes.ValueError_Empty_Email,
                            null,
                            UIViewType.Invalid));
                    }
                    if (!IsEmailFormRegexMatch(EmailAddress))
                    {
                        extendedValidationResults.Add(new UIValidationResult(
                            this,
                            nameof(EmailAddress),
                            Severity.Error,
                            ValidationCodes.ValueError_Invalid_Email,
                            null,
                            UIViewType.Invalid));
                    }
                    break;
                case nameof(MobilePhone):
                    // Mobile is optional: only a non-empty value that fails the pattern is an
                    // error.
                    if (!string.IsNullOrEmpty(MobilePhone) &&
                        !Regex.IsMatch(MobilePhone, REGEX_PHONE_FORMAT))
                    {
                        extendedValidationResults.Add(new UIValidationResult(
                            this,
                            nameof(MobilePhone),
                            Severity.Error,
                            ValidationCodes.ValueError_Invalid_PhoneNumber,
                            null,
                            UIViewType.Invalid));
                    }
                    break;
            }

            return extendedValidationResults;
        }

        private bool IsEmailFormRegexMatch(string email)
        {
            if (string.IsNullOrEmpty(email)) return true;
            const string emailRegex = @"^([a-zA-Z0-9_\-\.]+)@(([0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,63}|[0-9]{1,3})$";
            return Regex.IsMatch(email, emailRegex, RegexOptions.IgnoreCase);
        }
    }
}
