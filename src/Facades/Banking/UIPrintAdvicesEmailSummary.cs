/*
 * Wraps a print-advice email summary business object for the UI, copying its five email addresses
 * and its remittance default email into editable properties when constructed. Cheque, payee, date
 * and amount values are read straight through from the wrapped object. SelectedEmailAddress, a
 * key/value pair keyed by EmailAddressNames, picks which of the five address slots
 * CurrentSelectedEmailAddress reads and writes, and GridEmailAddress is seeded from that
 * selection. ExtendUIRules adds length-limiting validation rules for the editable strings to the
 * rules supplied by the base class.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIPrintAdvicesEmailSummary : UIObject<IPrintAdvicesEmailSummary>, IUICheckable 
    {
        string _subject = string.Empty;
        string _message = string.Empty;

        public UIPrintAdvicesEmailSummary(IPrintAdvicesEmailSummary summary)
            : base(summary)
        {
            // The addresses are copied once here, and the setters below change only this object's
            // properties.
            EmailAddress1 = summary.EmailAddress1;
            EmailAddress2 = summary.EmailAddress2;
            EmailAddress3 = summary.EmailAddress3;
            EmailAddress4 = summary.EmailAddress4;
            EmailAddress5 = summary.EmailAddress5;
            RemittanceStatusDefaultEmail = summary.RemittanceStatusEmail;
            // SelectedEmailAddress has not been assigned yet at this point, so the getter falls
            // back to EmailAddress1 and the grid starts with the first address.
            GridEmailAddress = CurrentSelectedEmailAddress;
        }

        /// <summary>
        /// Maps the selected key to one of the five address slots. For example, if
        /// SelectedEmailAddress holds a pair keyed EmailAddress3, get returns EmailAddress3 and set
        /// writes into EmailAddress3, while the pair's own string Value is ignored.
        /// </summary>
        public string CurrentSelectedEmailAddress
        {
            get
            {
                // The type test fails for null or for any other type, so only a
                // KeyValuePair<EmailAddressNames, string> selection reaches the switch.
                if (SelectedEmailAddress is KeyValuePair<EmailAddressNames, string>)
                {
                    var selectedEmailAddress = (KeyValuePair<EmailAddressNames, string>)SelectedEmailAddress;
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
                // Reached when there is no usable selection or when the key matches none of the
                // five cases, so reads then always come from EmailAddress1.
                return EmailAddress1;
            }
            set
            {
                // Unlike the getter there is no fallback, so when nothing valid is selected the
                // assigned value is not stored in any slot.
                if (SelectedEmailAddress is KeyValuePair<EmailAddressNames, string>)
                {
                    var selectedEmailAddress = (KeyValuePair<EmailAddressNames, string>)SelectedEmailAddress;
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
        /// Typed as object so a binding can hold any selection, but only
        /// KeyValuePair&lt;EmailAddressNames, string&gt; values change which slot is used.
        /// </summary>
        public object SelectedEmailAddress { get; set; }
        public String GridEmailAddress { get; set; }
        public String EmailAddress1 { get; set; }
        public String EmailAddress2 { get; set; }
        public String EmailAddress3 { get; set; }
        public String EmailAddress4 { get; set; }
        public String EmailAddress5 { get; set; }
        public String RemittanceStatusDefaultEmail { get; set; }
        
        public int Id
        {
            get { return BusinessObject.Id; }
        }
        public Guid Uid
        {
            get { return BusinessObject.Uid; }
        }
        public string ChequeNumber
        {
            get { return BusinessObject.ChequeNumber; }
        }
        public string ChequeNumberPadded
        {
            // Left-pads with spaces to a width of 8, so "123" becomes "     123". A number that is
            // already 8 or more characters long is returned unchanged.
            get { return BusinessObject.ChequeNumber.PadLeft(8, ' '); }
        }
        public DateTime? DateOccurred
        {
            get { return BusinessObject.DateOccurred; }
        }
        public string DateOccurredDate
        {
            // Formats with the current culture's short date pattern and returns an empty string
            // when no date is set.
            get { return DateOccurred.HasValue ? DateOccurred.Value.ToShortDateString() : string.Empty; }
        }
        public string Payee
        {
            get { return BusinessObject.Payee; }
        }
        public IUIAmount Amount
        {
            // Builds a new UISummaryAmount on every read from the business object's Amount,
            // passing null, null and 0M for the other arguments.
            get { return new Common.UISummaryAmount(Context, null,null,BusinessObject.Amount,0M); }
        }
        public bool ChequeAlreadyPrinted
        {
            get { return BusinessObject.ChequeAlreadyPrinted; }
        }
        public string Subject
        {
            get { return _subject; }
            // The notification is raised only when the value actually differs, so assigning the
            // same text does nothing.
            set { if (_subject != value) { _subject = value; InvokeUIPropertyChanged("EmailAddress"); } }
        }
        public string Message
        {
            get { return _message; }
            set { if (_message != value) { _message = value; InvokeUIPropertyChanged("EmailAddress"); } }
        }
        public int CardId { get { return BusinessObject.CardId; } }
        public decimal? AmountForeign { get { return BusinessObject.AmountForeign; } }
        public string ForeignCurrencyCode { get { return BusinessObject.ForeignCurrencyCode; } }

        #region IUICheckable Members

        /// <summary>
        /// Checked and ReadOnly are plain stored flags and raise no change notification.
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

        /// <summary>
        /// Combines the base class's rules with validation rules for the email addresses, Subject
        /// and Message, all targeting this runtime type.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            
             var uiDescriptors = base.ExtendUIRules(uiRules);
            var rules = new List<IUIBusinessRuleDescriptor>();

            // A null result from the base class is treated as an empty set of rules.
            if (uiDescriptors != null)
                rules.AddRange(uiDescriptors);


            // Each address rule passes a single unnamed parameter holding a pattern that allows
            // zero to 4000 characters other than newline.
            rules.Add(new UIBusinessRuleDescriptor(GetType(), "GridEmailAddress", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
           new List<RuleParameter>() { new RuleParameter() { Name = string.Empty, Value = @".{0,4000}" } }));


            rules.Add(new UIBusinessRuleDescriptor(GetType(), "EmailAddress1", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
            new List<RuleParameter>() { new RuleParameter() { Name = string.Empty, Value = @".{0,4000}" } }));

            rules.Add(new UIBusinessRuleDescriptor(GetType(), "EmailAddress2", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
      new List<RuleParameter>() { new RuleParameter() { Name = string.Empty, Value = @".{0,4000}" } }));

            rules.Add(new UIBusinessRuleDescriptor(GetType(), "EmailAddress3", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
      new List<RuleParameter>() { new RuleParameter() { Name = string.Empty, Value = @".{0,4000}" } }));

            rules.Add(new UIBusinessRuleDescriptor(GetType(), "EmailAddress4", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
      new List<RuleParameter>() { new RuleParameter() { Name = string.Empty, Value = @".{0,4000}" } }));

            rules.Add(new UIBusinessRuleDescriptor(GetType(), "EmailAddress5", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
      new List<RuleParameter>() { new RuleParameter() { Name = string.Empty, Value = @".{0,4000}" } }));

            // Message is limited through the max-length rule with a named Length parameter of 4000
            // instead of a pattern.
            rules.Add(new UIBusinessRuleDescriptor(GetType(), "Message", "CommonBusinessRules.StringMaxLength", "CommonBusinessRules.StringMaxLength",
            new List<RuleParameter>() { new RuleParameter() { Name = "Length", Value = @"4000" } }));

            // Subject gets the same pattern rule as the addresses but with a limit of 255
            // characters.
            rules.Add(new UIBusinessRuleDescriptor(GetType(), "Subject", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
            new List<RuleParameter>() { new RuleParameter() { Name = string.Empty, Value = @".{0,255}" } }));

            // A fresh list is built on every call, so repeated calls never add rules to the
            // collection returned by the base class.
            return rules;


        }
    }
}
