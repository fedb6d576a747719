/*
 * Wraps an invoice email summary object for the UI. It copies the five email addresses into local
 * fields that can be edited, reads the other invoice details straight from the wrapped object, and
 * tracks user edits through IsDirty. A selection value chooses which of the five addresses
 * CurrentSelectedEmailAddress reads and writes; without a recognised selection it reads the first
 * address. Subject and Message are held locally. ExtendUIRules adds length checks for the
 * addresses, subject and message on top of the base rules.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;

namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    public class UIPrintInvoicesEmailSummary : UIObject<IPrintInvoicesEmailSummary>, IUICheckable
    {
        /// <summary>
        /// The addresses are assigned through their setters, which set IsDirty whenever the value
        /// differs from the backing field. The fields start null, so any non-null address marks the
        /// object dirty. IsDirty is therefore reset to false last, so the freshly loaded state
        /// counts as unchanged. GridEmailAddress is assigned after the addresses because it reads
        /// them; SelectedEmailAddress is still null here, so it receives EmailAddress1.
        /// </summary>
        public UIPrintInvoicesEmailSummary(IPrintInvoicesEmailSummary summary) : base(summary)
        {
            EmailAddress1 = summary.EmailAddress1;
            EmailAddress2 = summary.EmailAddress2;
            EmailAddress3 = summary.EmailAddress3;
            EmailAddress4 = summary.EmailAddress4;
            EmailAddress5 = summary.EmailAddress5;
            GridEmailAddress = CurrentSelectedEmailAddress;
            OnlinePaymentMethod = summary.OnlinePaymentMethod;
            InvoiceStatus = summary.InvoiceStatus;
            IsDirty = false;
        }

        #region Properties

        /// <summary>
        /// Expected to hold a KeyValuePair&lt;EmailAddressNames, string&gt; whose key picks one of
        /// the five addresses. Any other value, including null, makes CurrentSelectedEmailAddress
        /// read EmailAddress1 and ignore writes.
        /// </summary>
        public object SelectedEmailAddress
        {
            get;
            set;
        }

        private string _gridEmailAddress;
        /// <summary>
        /// Plain storage with no dirty tracking. It is seeded once in the constructor and does not
        /// follow later changes to the addresses or the selection.
        /// </summary>
        public string GridEmailAddress
        {
            get
            {
                return _gridEmailAddress;
            }
            set
            {
                _gridEmailAddress = value;
            }
        }

        public int? OnlinePaymentMethod
        {
            get;
            private set;
        }
        public string InvoiceStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// Only the Key of the selected pair is used; its string Value is ignored, so the result is
        /// always the current field and not the text stored in the pair.
        /// </summary>
        public string CurrentSelectedEmailAddress
        {
            get
            {
                if (SelectedEmailAddress != null && SelectedEmailAddress is KeyValuePair<EmailAddressNames, string>)
                {
                    var x = (KeyValuePair<EmailAddressNames, string>)SelectedEmailAddress;
                    switch (x.Key)
                    {
                        case EmailAddressNames.EmailAddress1: return EmailAddress1;
                        case EmailAddressNames.EmailAddress2: return EmailAddress2;
                        case EmailAddressNames.EmailAddress3: return EmailAddress3;
                        case EmailAddressNames.EmailAddress4: return EmailAddress4;
                        case EmailAddressNames.EmailAddress5: return EmailAddress5;
                    }
                }
                // Reached when there is no selection, the selection is another type, or its key
                // matches none of the five cases.
                return EmailAddress1;
        }
            // Writes go through the EmailAddressN setters so IsDirty is updated. When no selection
            // matches, the value is discarded instead of going to EmailAddress1, unlike the
            // getter's fallback.
            set
            {
                if (SelectedEmailAddress != null && SelectedEmailAddress is KeyValuePair<EmailAddressNames, string>)
                {
                    var x = (KeyValuePair<EmailAddressNames, string>)SelectedEmailAddress;
                    switch (x.Key)
                    {
                        case EmailAddressNames.EmailAddress1:
                            EmailAddress1 = value;
                            break;
                        case EmailAddressNames.EmailAddress2:
                            EmailAddress2 = value;
                            break;
                        case EmailAddressNames.EmailAddress3:
                            EmailAddress3 = value;
                            break;
                        case EmailAddressNames.EmailAddress4:
                            EmailAddress4 = value;
                            break;
                        case EmailAddressNames.EmailAddress5:
                            EmailAddress5 = value;
                            break;
                    }
                }
        }
        }

        public int CardId
        {
            get { return BusinessObject.CardId; }
        }

        private string _emailAddress1;
        public string EmailAddress1
        {
            get
            {
                return _emailAddress1;
            }
            set
            {
                // The comparison is string equality, so assigning the same text again leaves
                // IsDirty unchanged. This setter only ever sets IsDirty and never clears it; the
                // same holds for the other four address setters.
                if (_emailAddress1 != value) IsDirty = true;
                _emailAddress1 = value;
            }
        }

        private string _emailAddress2;
        public string EmailAddress2
        {
            get
            {
                return _emailAddress2;
            }
            set
            {
                if (_emailAddress2 != value) IsDirty = true;
                _emailAddress2 = value;
            }
        }

        private string _emailAddress3;
        public string EmailAddress3
        {
            get
            {
                return _emailAddress3;
            }
            set
            {
                if (_emailAddress3 != value) IsDirty = true;
                _emailAddress3 = value;
            }
        }

        private string _emailAddress4;
        public string EmailAddress4
        {
            get
            {
                return _emailAddress4;
            }
            set
            {
                if (_emailAddress4 != value) IsDirty = true;
                _emailAddress4 = value;
            }
        }

        private string _emailAddress5;
        public string EmailAddress5
        {
            get
            {
                return _emailAddress5;
            }
            set
            {
                if (_emailAddress5 != value) IsDirty = true;
                _emailAddress5 = value;
            }
        }

        public int Id
        {
            get { return ((IEntity)BusinessObject).Id; }
        }

        public string InvoiceNumber
        {
            get { return BusinessObject.InvoiceNumber; }
        }

        public DateTime DateOccurred
        {
            get { return BusinessObject.DateOccurred; }
        }

        public string Payee
        {
            get { return BusinessObject.Payee; }
        }

        public IUIAmount Amount
        {
            // A new UISummaryAmount is built on every read, so each caller receives its own
            // instance wrapping the current business object amount.
            get { return new UISummaryAmount(Context, null, null, BusinessObject.Amount, 0); }
        }

        public decimal? AmountForeign
        {
            get { return BusinessObject.AmountForeign; }
        }

        public string ForeignCurrencyCode
        {
            get { return BusinessObject.ForeignCurrencyCode; }
        }

        private string _subject = string.Empty;
        public string Subject{
            get
            {
                return _subject;
            }
            set
            {
                // An identical value returns early, so reassigning the same subject neither
                // changes state nor marks the object dirty.
                if (_subject == value)
                {
                    return;
                }
                // Filling an empty subject does not set IsDirty; only changing text that already
                // exists does. For example, setting "Hello" over "" keeps IsDirty as it was, while
                // changing "Hello" to "Hi" or to "" sets it.
                if (!string.IsNullOrEmpty(_subject))
                {
                    IsDirty = true;
                }
                _subject = value;
            }
        }

        private string _message = string.Empty;
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                if (_message == value)
                {
                    return;
                }
                // Same rule as Subject: the first text put into an empty message is not treated as
                // an edit.
                if (!string.IsNullOrEmpty(_message))
                {
                    IsDirty = true;
                }
                _message = value;
            }
        }

        public PrintSource Type
        {
            get { return BusinessObject.Type; }
        }

        public Guid Uid
        {
            get { return BusinessObject.Uid; }
        }

        /// <summary>
        /// Checked and ReadOnly are plain auto-properties with no dirty tracking, so toggling them
        /// never changes IsDirty.
        /// </summary>
        public bool Checked
        {
            get;
            set;
        }

        public bool ReadOnly
        {
            get;
            set;
        }

        #endregion

        #region Business Rules

        /// <summary>
        /// Starts from the base class rules, copies them into a new list, and appends seven
        /// descriptors. Each descriptor names this type, the property to check, the rule to run,
        /// and the rule's parameters.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            uiRules = base.ExtendUIRules(uiRules);
            var extendedUIRules = new List<IUIBusinessRuleDescriptor>();
            // If the base returns null, the empty list from the line above is used, so the seven
            // rules here are still returned.
            if (uiRules != null)
            {
                // Copying into a new list lets items be added without changing the enumerable
                // returned by the base class, whatever its type.
                extendedUIRules = new List<IUIBusinessRuleDescriptor>(uiRules);
            }

            // The pattern .{0,255} expresses a length of 0 to 255 characters. The same rule with
            // the same pattern is repeated for each of the five address properties.
            extendedUIRules.Add(new UIBusinessRuleDescriptor(
                this.GetType(),
                "EmailAddress1",
                "CommonBusinessRules.RegularExpressionMatch",
                "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,255}" } }));
            extendedUIRules.Add(new UIBusinessRuleDescriptor(
                this.GetType(),
                "EmailAddress2",
                "CommonBusinessRules.RegularExpressionMatch",
                "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,255}" } }));
            extendedUIRules.Add(new UIBusinessRuleDescriptor(
                this.GetType(),
                "EmailAddress3",
                "CommonBusinessRules.RegularExpressionMatch",
                "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,255}" } }));
            extendedUIRules.Add(new UIBusinessRuleDescriptor(
                this.GetType(),
                "EmailAddress4",
                "CommonBusinessRules.RegularExpressionMatch",
                "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,255}" } }));
            extendedUIRules.Add(new UIBusinessRuleDescriptor(
                this.GetType(),
                "EmailAddress5",
                "CommonBusinessRules.RegularExpressionMatch",
                "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,255}" } }));

            //Subject & Message Validation
            extendedUIRules.Add(new UIBusinessRuleDescriptor(
                this.GetType(),
                "Message",
                "CommonBusinessRules.StringMaxLength",
                "CommonBusinessRules.StringMaxLength",
                new List<RuleParameter> { new RuleParameter { Name = "Length", Value = "4000" }, }));

            // Subject reuses the 255-character pattern, while Message above uses StringMaxLength
            // with a Length of 4000.
            extendedUIRules.Add(new UIBusinessRuleDescriptor(
                this.GetType(),
                "Subject",
                "CommonBusinessRules.RegularExpressionMatch",
                "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,255}" } }));

            // The result is always a non-null list holding the base rules first, followed by the
            // seven added here.
            return extendedUIRules;
        }
        #endregion
    }
}
