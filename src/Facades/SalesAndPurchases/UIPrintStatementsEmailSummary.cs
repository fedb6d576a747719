/*
 * Wraps a statement e-mail summary for a checkable grid row. Five editable e-mail address slots, a
 * subject and a message live on the wrapper with their own dirty tracking, while Id, Payee,
 * Balance and PayeeUID read straight through to the business object. The constructor copies the
 * five addresses in, then seeds GridEmailAddress from CurrentSelectedEmailAddress.
 * SelectedEmailAddress decides which of the five slots that property reads and writes.
 * ExtendUIRules adds length rules for the slots, the grid address, the subject and the message on
 * top of the base rules.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    public class UIPrintStatementsEmailSummary : UIObject<IPrintStatementsEmailSummary>, IUICheckable
    {
        /// <summary>
        /// The five address fields start null; each matching setter marks IsDirty only when the new
        /// value differs from the stored one.
        /// </summary>
        private string _emailAddress1;
        private string _emailAddress2;
        private string _emailAddress3;
        private string _emailAddress4;
        private string _emailAddress5;
        /// <summary>
        /// Subject and message start as empty strings, and their setters depend on that: a value
        /// assigned over an empty field counts as initial and leaves the row clean.
        /// </summary>
        private string _subject = string.Empty;
        private string _message = string.Empty;
        /// <summary>
        /// Holds the address shown in the grid column; this class never writes it back to any of
        /// the five slots after construction.
        /// </summary>
        private string _gridEmailAddress;

        public UIPrintStatementsEmailSummary(IPrintStatementsEmailSummary summary) : base(summary)
        {
            // Assigned through the property setters rather than the fields, so the same change
            // check runs here as for later edits.
            EmailAddress1 = summary.EmailAddress1;
            EmailAddress2 = summary.EmailAddress2;
            EmailAddress3 = summary.EmailAddress3;
            EmailAddress4 = summary.EmailAddress4;
            EmailAddress5 = summary.EmailAddress5;
            // SelectedEmailAddress is still null at this point, so CurrentSelectedEmailAddress
            // falls back to EmailAddress1 and the grid column starts with the first address.
            GridEmailAddress = CurrentSelectedEmailAddress;
        }

        /// <summary>
        /// Typed as object; CurrentSelectedEmailAddress recognises only a
        /// KeyValuePair&lt;EmailAddressNames, string&gt;, and it uses only the pair's Key, never
        /// its Value.
        /// </summary>
        public object SelectedEmailAddress { get; set; }

        public string EmailAddress1
        {
            get { return _emailAddress1; }
            set
            {
                // String equality is ordinal, so a change of letter case alone counts as an edit;
                // the value is stored whether or not it changed.
                if (_emailAddress1 != value) IsDirty = true;
                _emailAddress1 = value;
            }
        }

        public string EmailAddress2
        {
            get { return _emailAddress2; }
            set
            {
                if (_emailAddress2 != value) IsDirty = true;
                _emailAddress2 = value;
            }
        }

        public string EmailAddress3
        {
            get { return _emailAddress3; }
            set
            {
                if (_emailAddress3 != value) IsDirty = true;
                _emailAddress3 = value;
            }
        }

        public string EmailAddress4
        {
            get { return _emailAddress4; }
            set
            {
                if (_emailAddress4 != value) IsDirty = true;
                _emailAddress4 = value;
            }
        }

        public string EmailAddress5
        {
            get { return _emailAddress5; }
            set
            {
                if (_emailAddress5 != value) IsDirty = true;
                _emailAddress5 = value;
            }
        }

        public string GridEmailAddress
        {
            get { return _gridEmailAddress; }
            set
            {
                // Not setting dirty flag because it's a grid only field
                _gridEmailAddress = value;
            }
        }

        /// <summary>
        /// Maps the current selection to one of the five slots. Example: if SelectedEmailAddress
        /// holds a pair whose Key is EmailAddressNames.EmailAddress3, the getter returns
        /// EmailAddress3. With null, any other object type or a key outside the five cases, the
        /// getter returns EmailAddress1.
        /// </summary>
        public string CurrentSelectedEmailAddress
        {
            get
            {
                if (SelectedEmailAddress != null && SelectedEmailAddress is KeyValuePair<EmailAddressNames, string>)
                {
                    var tempSelectedEmailAddress = (KeyValuePair<EmailAddressNames, string>)SelectedEmailAddress;
                    switch (tempSelectedEmailAddress.Key)
                    {
                        case EmailAddressNames.EmailAddress1:
                            return EmailAddress1;
                        case EmailAddressNames.EmailAddress2:
                            return EmailAddress2;
                        case EmailAddressNames.EmailAddress3:
                            return EmailAddress3;
                        case EmailAddressNames.EmailAddress4:
                            return EmailAddress4;
                        case EmailAddressNames.EmailAddress5:
                            return EmailAddress5;
                    }
                }
                return EmailAddress1;
            }
            // The setter writes through the slot's own setter, so dirty tracking applies. Unlike
            // the getter, it has no fallback: without a recognised selection the assigned value is
            // dropped and no slot changes.
            set
            {
                if (SelectedEmailAddress != null && SelectedEmailAddress is KeyValuePair<EmailAddressNames, string>)
                {
                    var tempSelectedEmailAddress = (KeyValuePair<EmailAddressNames, string>)SelectedEmailAddress;
                    switch (tempSelectedEmailAddress.Key)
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

        public int Id
        {
            // The cast throws InvalidCastException if the wrapped object does not also implement
            // IEntity.
            get { return ((IEntity)BusinessObject).Id; }
        }

        public string Payee
        {
            get { return BusinessObject.Payee; }
        }

        public decimal Balance
        {
            get { return BusinessObject.Balance; }
        }

        public string Subject
        {
            get
            {
                return _subject;
            }
            set
            {
                // Not setting dirty flag on the first value
                if ( _subject != value)
                {
                    // Only a change away from a non-empty value counts as an edit. Example: going
                    // from empty to "Statement" stays clean, and going from "Statement" to
                    // "Statements" sets IsDirty. Clearing to empty also sets it, and after that
                    // the next value is again treated as initial.
                    if (!string.IsNullOrEmpty(_subject))
                    {
                        IsDirty = true;
                    }

                    _subject = value;
                }
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                // Not setting dirty flag on the first value
                if ( _message != value)
                {
                    // Same rule as Subject: replacing a non-empty message marks the row dirty, but
                    // filling an empty one does not.
                    if (!string.IsNullOrEmpty(_message))
                    {
                        IsDirty = true;
                    }

                    _message = value;
                }
            }
        }

        public Guid PayeeUID
        {
            get { return BusinessObject.PayeeUID; }
        }

        public bool Checked { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Copies the base rules into a new list, or starts an empty one when the base returns
        /// null, so the additions never go into the base sequence. It then appends one rule per
        /// edited text property. Each descriptor names its property as a string, so renaming a
        /// property without updating that string detaches its rule.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            uiRules = base.ExtendUIRules(uiRules);

            var rules = new List<IUIBusinessRuleDescriptor>();
            if (uiRules != null)
            {
                rules = new List<IUIBusinessRuleDescriptor>(uiRules);
            }

            // The grid column and each of the five address slots get the same regular-expression
            // rule, with a pattern bounded at 4000 characters.
            rules.Add(new UIBusinessRuleDescriptor
                (
                    GetType(),
                    "GridEmailAddress",
                    "CommonBusinessRules.RegularExpressionMatch",
                    "CommonBusinessRules.RegularExpressionMatch",
                    new List<RuleParameter>
                    {
                        new RuleParameter
                        {
                            Name = string.Empty, // Not needed
                            Value = ".{0,4000}"
                        }
                    }
                ));
            rules.Add(new UIBusinessRuleDescriptor
                (
                    GetType(),
                    "EmailAddress1",
                    "CommonBusinessRules.RegularExpressionMatch",
                    "CommonBusinessRules.RegularExpressionMatch",
                    new List<RuleParameter>
                    {
                        new RuleParameter
                        {
                            Name = string.Empty, // Not needed
                            Value = ".{0,4000}"
                        }
                    }
                ));
            rules.Add(new UIBusinessRuleDescriptor
                (
                    GetType(),
                    "EmailAddress2",
                    "CommonBusinessRules.RegularExpressionMatch",
                    "CommonBusinessRules.RegularExpressionMatch",
                    new List<RuleParameter>
                    {
                        new RuleParameter
                        {
                            Name = string.Empty, // Not needed
                            Value = ".{0,4000}"
                        }
                    }
                ));
            rules.Add(new UIBusinessRuleDescriptor
                (
                    GetType(),
                    "EmailAddress3",
                    "CommonBusinessRules.RegularExpressionMatch",
                    "CommonBusinessRules.RegularExpressionMatch",
                    new List<RuleParameter>
                    {
                        new RuleParameter
                        {
                            Name = string.Empty, // Not needed
                            Value = ".{0,4000}"
                        }
                    }
                ));
            rules.Add(new UIBusinessRuleDescriptor
                (
                    GetType(),
                    "EmailAddress4",
                    "CommonBusinessRules.RegularExpressionMatch",
                    "CommonBusinessRules.RegularExpressionMatch",
                    new List<RuleParameter>
                    {
                        new RuleParameter
                        {
                            Name = string.Empty, // Not needed
                            Value = ".{0,4000}"
                        }
                    }
                ));
            rules.Add(new UIBusinessRuleDescriptor
                (
                    GetType(),
                    "EmailAddress5",
                    "CommonBusinessRules.RegularExpressionMatch",
                    "CommonBusinessRules.RegularExpressionMatch",
                    new List<RuleParameter>
                    {
                        new RuleParameter
                        {
                            Name = string.Empty, // Not needed
                            Value = ".{0,4000}"
                        }
                    }
                ));
            // Message uses the StringMaxLength rule with a named Length parameter instead of a
            // pattern, at the same 4000 limit as the address patterns.
            rules.Add(new UIBusinessRuleDescriptor
                (
                    GetType(),
                    "Message",
                    "CommonBusinessRules.StringMaxLength",
                    "CommonBusinessRules.StringMaxLength",
                    new List<RuleParameter>
                    {
                        new RuleParameter
                        {
                            Name = "Length",
                            Value = "4000"
                        }
                    }
                ));
            // Subject has the tightest bound of all the rules here, a pattern of at most 255
            // characters.
            rules.Add(new UIBusinessRuleDescriptor
                (
                    GetType(),
                    "Subject",
                    "CommonBusinessRules.RegularExpressionMatch",
                    "CommonBusinessRules.RegularExpressionMatch",
                    new List<RuleParameter>
                    {
                        new RuleParameter
                        {
                            Name = string.Empty, // Not needed
                            Value = ".{0,255}"
                        }
                    }
                ));
            return rules;
        }
    }
}
