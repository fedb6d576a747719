/*
 * Presents one employee payment event for sending a pay slip by email. Its identifying and payment
 * values are read-only and come from the business object, while the email address, subject and
 * message are editable values held in this facade. The address comes from the business object
 * until a user sets it. Subject and message take company preference defaults on first read and
 * keep them afterwards. Checked and ReadOnly let a list mark rows.
 */
using System;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIEmployeePaymentEventSummary : UIObject<IEmployeePaymentEventSummary>, IUICheckable
    {
        /// <summary>
        /// Set once EmailAddress is assigned, after which the getter stops falling back to the
        /// initial address.
        /// </summary>
        private bool _hasChanged;
        private string _emailAddress;
        private string _subject;
        private string _message;


        public UIEmployeePaymentEventSummary(IEmployeePaymentEventSummary cat) : base(cat) {}

        public int Id { get { return BusinessObject.Id; } }

        public int CardId { get { return BusinessObject.CardId; } }

        public string ChequeNumber { get { return BusinessObject.ChequeNumber; } }

        public string Payee { get { return BusinessObject.Payee; } }

        public DateTime DateOccurred { get { return BusinessObject.DateOccurred; } }

        public Decimal Amount { get { return BusinessObject.Amount; } }

        public Guid Uid { get { return BusinessObject.Uid; } }

        public string EmailAddress
        {
            get
            {
                // Before any set, a null or empty field is refilled from InitialEmailAddress on
                // each read. After a user sets "", the empty value is kept.
                if (!_hasChanged && string.IsNullOrEmpty(_emailAddress))
                {
                    _emailAddress = InitialEmailAddress;
                }
                return _emailAddress;
            }
            set
            {
                _emailAddress = value;
                _hasChanged = true;
                // Assigning an address clears the warning flag, so a warning raised for the
                // earlier address does not carry over to the new one.
                EmailChangeWarningFlagged = false;
            }
        }

        public string InitialEmailAddress
        {
            get { return BusinessObject.EmailAddress; }
        }

        public bool EmailChangeWarningFlagged { get; set; }

        public string Subject
        {
            get
            {
                // Only null triggers the default, so an empty subject set by the user is kept.
                if (_subject == null)
                {
                    _subject = Context.CompanyPreferences.DefaultPaySlipEmailSubject;
                }
                return _subject;
            }
            set { _subject = value; }
        }

        public string Message
        {
            get
            {
                if (_message == null)
                {
                    // As with Subject, only a null message is replaced by the company default.
                    _message = Context.CompanyPreferences.DefaultPaySlipEmailBody;
                }
                return _message;
            }
            set { _message = value; }
        }

        public bool Checked { get; set; }
        public bool ReadOnly { get; set; }
    }
}
