/*
 * Wraps a purchase summary for an emailing screen, keeping five editable email address slots plus
 * a subject and message next to read-only values passed through from the wrapped business object.
 * The constructor copies the five addresses out of the summary, so later edits land on this
 * object's own properties rather than on the summary. A selection object set from the UI decides
 * which slot CurrentSelectedEmailAddress reads and writes, and GridEmailAddress is seeded from it
 * once at construction. ExtendUIRules appends rule descriptors for the addresses, subject and
 * message to whatever the base class supplies.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    public class UIPrintPurchaseEmailSummary : UIObject<IPrintPurchasesEmailSummary>, IUICheckable
    {
        private string _gridEmailAddress;
        /// <summary>
        /// Subject and message start as empty strings rather than null, so reading either before
        /// any edit returns an empty string.
        /// </summary>
        private string _subject = string.Empty;
        private string _message = string.Empty;

        /// <summary>
        /// SelectedEmailAddress is still null when the last line runs, so GridEmailAddress always
        /// starts as a copy of EmailAddress1, whatever the other four slots hold.
        /// </summary>
        public UIPrintPurchaseEmailSummary(IPrintPurchasesEmailSummary summary) : base(summary)
        {
            EmailAddress1 = summary.EmailAddress1;
            EmailAddress2 = summary.EmailAddress2;
            EmailAddress3 = summary.EmailAddress3;
            EmailAddress4 = summary.EmailAddress4;
            EmailAddress5 = summary.EmailAddress5;

            GridEmailAddress = CurrentSelectedEmailAddress;
        }

        /// <summary>
        /// Typed as object so any bound item can be stored; only a
        /// KeyValuePair&lt;EmailAddressNames, string&gt; is acted on, and only its Key is read,
        /// never its Value.
        /// </summary>
        public object SelectedEmailAddress { get; set; }

        /// <summary>
        /// A plain stored value with no change notification; after construction nothing here keeps
        /// it in step with CurrentSelectedEmailAddress or the slots.
        /// </summary>
        public string GridEmailAddress
        {
            get { return _gridEmailAddress; }
            set { _gridEmailAddress = value; }
        }
        
        public string CurrentSelectedEmailAddress
        {
            get
            {
                // A null selection, a value of another type or a key outside the five cases all
                // fall through to EmailAddress1 below; for example a key of EmailAddress3 returns
                // EmailAddress3, while a null selection returns EmailAddress1.
                if (SelectedEmailAddress != null && SelectedEmailAddress is KeyValuePair<EmailAddressNames, string>)
                {
                    var keyValuePair = (KeyValuePair<EmailAddressNames, string>)SelectedEmailAddress;
                    switch (keyValuePair.Key)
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
                        default:
                            break;
                    }
                }

                return EmailAddress1;
            }
            set
            {
                // Unlike the getter there is no fallback: with no recognised selection the
                // assigned value is discarded, so a read straight after such a write still returns
                // EmailAddress1 unchanged.
                if (SelectedEmailAddress != null && SelectedEmailAddress is KeyValuePair<EmailAddressNames, string>)
                {
                    var keyValuePair = (KeyValuePair<EmailAddressNames, string>)SelectedEmailAddress;
                    switch (keyValuePair.Key)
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
                        default:
                            break;
                    }
                }
            }
        }

        public int CardId
        {
            get { return BusinessObject.CardId; }
        }

        /// <summary>
        /// Auto properties with no change notification, each holding the editable copy taken in the
        /// constructor.
        /// </summary>
        public string EmailAddress1 { get; set; }
        public string EmailAddress2 { get; set; }
        public string EmailAddress3 { get; set; }
        public string EmailAddress4 { get; set; }
        public string EmailAddress5 { get; set; }


        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public string PurchaseNumber
        {
            get { return BusinessObject.PurchaseNumber; }
        }

        public DateTime DateOccurred
        {
            get { return BusinessObject.DateOccurred; }
        }

        public string Supplier
        {
            get { return BusinessObject.Supplier; }
        }

        public IUIAmount Amount
        {
            // A new UISummaryAmount is built from the business object's Amount on every read, so
            // two reads give two distinct instances.
            get { return new UISummaryAmount(this.Context, default(int?), default(decimal?), BusinessObject.Amount, decimal.Zero); }
        }

        public decimal? AmountForeign
        {
            get { return BusinessObject.AmountForeign; }
        }

        public string ForeignCurrencyCode
        {
            get { return BusinessObject.ForeignCurrencyCode; }
        }

        public string Subject
        {
            get { return _subject; }
            set
            {
                // Notification is raised only when the text actually changes, so reassigning the
                // same subject stays silent.
                if (_subject != value)
                {
                    _subject = value;
                    InvokeUIPropertyChanged("Subject");
                }
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    InvokeUIPropertyChanged("Message");
                }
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
        /// Plain flags for IUICheckable; changing them raises no notification.
        /// </summary>
        public bool Checked { get; set; }
        public bool ReadOnly { get; set; }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // The base result is copied into a new list, a null result giving an empty one, and
            // each added descriptor names its property only by a string, so these strings have to
            // match the property names.
            var list = base.ExtendUIRules(uiRules);
            var usrList = new List<IUIBusinessRuleDescriptor>();
            if (list != null) usrList.AddRange(list);

            // Each address slot gets a RegularExpressionMatch rule whose single parameter carries
            // the pattern .{0,255} under an empty parameter name.
            usrList.Add(new UIBusinessRuleDescriptor(GetType(), "EmailAddress1", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,255}" } }));

            usrList.Add(new UIBusinessRuleDescriptor(GetType(), "EmailAddress2", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,255}" } }));



            usrList.Add(new UIBusinessRuleDescriptor(GetType(), "EmailAddress3", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,255}" } }));


            usrList.Add(new UIBusinessRuleDescriptor(GetType(), "EmailAddress4", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,255}" } }));


            usrList.Add(new UIBusinessRuleDescriptor(GetType(), "EmailAddress5", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,255}" } }));

            // Message takes StringMaxLength with a named Length parameter of 4000 instead of a
            // pattern, unlike the six pattern rules around it.
            usrList.Add(new UIBusinessRuleDescriptor(GetType(), "Message", "CommonBusinessRules.StringMaxLength", "CommonBusinessRules.StringMaxLength",
                 new List<RuleParameter> { new RuleParameter { Name = "Length", Value = "4000" } }));

            usrList.Add(new UIBusinessRuleDescriptor(GetType(), "Subject", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = ".{0,255}" } }));


            return usrList;
    }
}
}
