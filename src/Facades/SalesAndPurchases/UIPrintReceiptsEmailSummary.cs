/*
 * Presents one receipt for printing or emailing. The receipt number, date, payor, amount and card
 * id are read live from the wrapped summary. The five email addresses are copied from the summary
 * once in the constructor and then held locally, while subject, message and the grid address exist
 * only here. When SelectedEmailAddress holds a KeyValuePair keyed by EmailAddressNames, its key
 * picks which of the five slots CurrentSelectedEmailAddress reads and writes. ExtendUIRules adds
 * length limits for the addresses, subject and message on top of the base rules.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    public class UIPrintReceiptsEmailSummary : UIObject<IPrintReceiptsEmailSummary>, IUICheckable
    {
        /// <summary>
        /// Subject and Message read as empty strings, not null, until they are first set.
        /// </summary>
        private string _subject = string.Empty;
        private string _message = string.Empty;

        public UIPrintReceiptsEmailSummary(IPrintReceiptsEmailSummary summary) : base(summary)
        {
            // These are one-time copies: later edits to these properties are not written back to
            // the summary by this class, and later changes on the summary are not picked up.
            EmailAddress1 = summary.EmailAddress1;
            EmailAddress2 = summary.EmailAddress2;
            EmailAddress3 = summary.EmailAddress3;
            EmailAddress4 = summary.EmailAddress4;
            EmailAddress5 = summary.EmailAddress5;
            // This must follow the address assignments. SelectedEmailAddress is still null at this
            // point, so the grid starts with EmailAddress1.
            GridEmailAddress = CurrentSelectedEmailAddress;
            ReceiptType = summary.ReceiptType;
        }

        /// <summary>
        /// Fixed at construction; it has no setter.
        /// </summary>
        public PrintingReceiptType ReceiptType { get; }

        public string CurrentSelectedEmailAddress
        {
            get
            {
                // A value of any other type, or a key outside the five named cases, falls back to
                // EmailAddress1.
                if (SelectedEmailAddress != null && SelectedEmailAddress is KeyValuePair<EmailAddressNames, string>)
                {
                    KeyValuePair<EmailAddressNames, string> selectedEmailAddress =
                        (KeyValuePair<EmailAddressNames, string>)SelectedEmailAddress;

                    switch (selectedEmailAddress.Key)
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
            set
            {
                // Unlike the getter there is no fallback here. With no valid selection the
                // assigned value is dropped, so reading gives EmailAddress1 but writing leaves
                // every slot unchanged.
                if (SelectedEmailAddress != null && SelectedEmailAddress is KeyValuePair<EmailAddressNames, string>)
                {
                    KeyValuePair<EmailAddressNames, string> selectedEmailAddress =
                        (KeyValuePair<EmailAddressNames, string>)SelectedEmailAddress;

                    switch (selectedEmailAddress.Key)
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

        /// <summary>
        /// Typed as object so any binding value can be stored. Only a
        /// KeyValuePair&lt;EmailAddressNames, string&gt; is understood, and only its Key is used;
        /// the pair's string Value is ignored.
        /// </summary>
        public object SelectedEmailAddress { get; set; }

        /// <summary>
        /// Seeded once from the selected address in the constructor. Nothing here keeps it in sync
        /// with the five slots afterwards.
        /// </summary>
        public string GridEmailAddress { get; set; }

        public string EmailAddress1
        {
            get;
            set;
        }

        public string EmailAddress2
        {
            get;
            set;
        }

        public string EmailAddress3
        {
            get;
            set;
        }

        public string EmailAddress4
        {
            get;
            set;
        }

        public string EmailAddress5
        {
            get;
            set;
        }

        /// <summary>
        /// This property is not set by the constructor, so it stays null until assigned.
        /// </summary>
        public string RemittanceStatusDefaultEmail
        {
            get;
            set;
        }

        public int Id => BusinessObject.Id;

        public System.Guid Uid => BusinessObject.Uid;

        public string ReceiptNumber => BusinessObject.ReceiptNumber;

        /// <summary>
        /// Right-aligns to width 8; for example "123" becomes five spaces then "123", and numbers
        /// of 8 or more characters are returned unchanged.
        /// </summary>
        public string ReceiptNumberPadded => BusinessObject.ReceiptNumber.PadLeft(8, ' ');

        public System.DateTime? ReceiptDate => BusinessObject.ReceiptDate;

        public string Payor => BusinessObject.Payor;

        /// <summary>
        /// A new UISummaryAmount is built on every read, so two reads return different instances
        /// wrapping the same amount.
        /// </summary>
        public UI.API.Base.IUIAmount Amount => new UISummaryAmount(
            Context,
            null,
            null,
            BusinessObject.Amount
        );

        public string Subject
        {
            get => _subject;
            set
            {
                if (_subject != value)
                {
                    _subject = value;
                    // The change is announced under the name "EmailAddress" rather than "Subject".
                    InvokeUIPropertyChanged("EmailAddress");
                }
            }
        }

        public string Message
        {
            get => _message;
            set
            {
                if (_message != value)
                {
                    _message = value;
                    // Like Subject, a message change is announced under the name "EmailAddress".
                    InvokeUIPropertyChanged("EmailAddress");
                }
            }
        }

        public int CardId => BusinessObject.CardId;

        /// <summary>
        /// Plain auto-properties; changing them raises no notification.
        /// </summary>
        public bool Checked { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Copies whatever the base returns into a new list, tolerating null, and then appends this
        /// class's rules. The base rules therefore stay first and are kept.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(
            IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var rules = base.ExtendUIRules(uiRules);
            var extendIUIRules = new List<IUIBusinessRuleDescriptor>();

            if (rules != null)
            {
                extendIUIRules.AddRange(rules);
            }

            // The pattern .{0,4000} sets a 4000-character limit on the grid address; each of the
            // five address slots below gets the same limit.
            extendIUIRules.Add(new UIBusinessRuleDescriptor(
                             GetType(),
                             "GridEmailAddress",
                             "CommonBusinessRules.RegularExpressionMatch",
                             "CommonBusinessRules.RegularExpressionMatch",
                             new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,4000}" } })
            );

            extendIUIRules.Add(new UIBusinessRuleDescriptor(
                             GetType(),
                             nameof(EmailAddress1),
                             "CommonBusinessRules.RegularExpressionMatch",
                             "CommonBusinessRules.RegularExpressionMatch",
                             new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,4000}" } }));

            extendIUIRules.Add(new UIBusinessRuleDescriptor(
                             GetType(),
                             nameof(EmailAddress2),
                             "CommonBusinessRules.RegularExpressionMatch",
                             "CommonBusinessRules.RegularExpressionMatch",
                             new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,4000}" } }));

            extendIUIRules.Add(new UIBusinessRuleDescriptor(
                 GetType(),
                 nameof(EmailAddress3),
                 "CommonBusinessRules.RegularExpressionMatch",
                             "CommonBusinessRules.RegularExpressionMatch",
                 new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,4000}" } }));

            extendIUIRules.Add(new UIBusinessRuleDescriptor(
                             GetType(),
                             nameof(EmailAddress4),
                             "CommonBusinessRules.RegularExpressionMatch",
                             "CommonBusinessRules.RegularExpressionMatch",
                             new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,4000}" } }));

            extendIUIRules.Add(new UIBusinessRuleDescriptor(
                             GetType(),
                             nameof(EmailAddress5),
                             "CommonBusinessRules.RegularExpressionMatch",
                             "CommonBusinessRules.RegularExpressionMatch",
                             new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,4000}" } }));

            // Message uses the max-length rule with a named "Length" parameter instead of a
            // pattern, giving the same 4000 limit.
            extendIUIRules.Add(new UIBusinessRuleDescriptor(
                GetType(),
                nameof(Message),
                "CommonBusinessRules.StringMaxLength",
                "CommonBusinessRules.StringMaxLength",
                new List<RuleParameter> { new RuleParameter { Name = "Length", Value = "4000" } }));

            // Subject gets a tighter limit of 255 characters.
            extendIUIRules.Add(new UIBusinessRuleDescriptor(
                GetType(),
                nameof(Subject),
                "CommonBusinessRules.RegularExpressionMatch",
                "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,255}" } }));

            return extendIUIRules;
        }
        
    }
}
