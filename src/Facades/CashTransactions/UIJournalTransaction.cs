namespace VALNEVIK.Huxley.UI.Model.Facades.CashTransactions
{
    using System;
    using Core = VALNEVIK.Huxley.API;
    using CoreEntities = VALNEVIK.Huxley.API.Entities;
    using CoreServices = VALNEVIK.Huxley.API.Services;
    using IntegrationEntities = VALNEVIK.Huxley.IAPI.Entities;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Model.Facades.Events;
    using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
    using VALNEVIK.Huxley.UI.Framework;
    using VALNEVIK.Huxley.UI.Framework.Attributes;
    using VALNEVIK.Huxley.UI.Framework.Model;
    using VALNEVIK.Huxley.UI.Model.Facades.CashTransactions.String_Formats;
    using VALNEVIK.Huxley.UI.API;
    using VALNEVIK.Huxley.UI.API.Base;

    /// <summary>
    ///     Represents a UI wrapper for a journal transaction summary.
    /// </summary>
    public class UIJournalTransaction : UIEntity<CoreEntities.IJournalTransaction>
    {
        private bool _depositCheckState;

        private UIBusinessEvent _businessEvent;

        private decimal _runningBalance;

        /// <summary>
        /// The _with drawal amount.
        /// </summary>
        private string _withdrawalAmount;

        /// <summary>
        ///  The _deposit amount.
        /// </summary>
        private string _depositAmount;

        /// <summary>
        /// The _diff.
        /// </summary>
        private decimal _diff;

        /// <summary>
        /// The _account name.
        /// </summary>
        private string _accountText;

        /// <summary>
        /// The _balance as at transaction.
        /// </summary>
        private decimal _balanceAsTransaction;

        /// <summary>
        /// The payment method text.
        /// </summary>
        private string _payeeText;

        private UIJournalTransactionList _parentList;

        /// <summary>
        ///     Creates a new instance of the UIJournalTransaction class.
        /// </summary>
        /// <param name="journalTransaction">The business object.</param>
        public UIJournalTransaction(CoreEntities.IJournalTransaction journalTransaction) : base(journalTransaction)
        { }

        /// <summary>
        /// Gets or sets the deposit check state.
        /// </summary>
        /// <value>The deposit check state.</value>
        public bool DepositCheckState
        {
            get
            {
                return this._depositCheckState;
            }
            set
            {
                this._depositCheckState = value;
            }
        }

        public decimal Amount { get; set; }

        public Core.SourceJournalType JournalType
        {
            get
            {
                return this.BusinessObject.JournalType;
            }
        }

        [BusinessEntityPropertyMapping("DateOccurred")]
        public DateTime? DateOccurred
        {
            get
            {
                return this.BusinessObject.DateOccurred;
            }
            set
            {
                // The business object is written only when the value really changes, so assigning
                // the same date leaves it untouched.
                if (this.BusinessObject.DateOccurred != value)
                {
                    this.BusinessObject.DateOccurred = value;
                }
            }
        }

        /// <summary>
        ///     Gets or sets whether this transaction occurred in the 13th period.
        /// </summary>
        /// <value>True if the transaction is occurred in 13th period.</value>
        [BusinessEntityPropertyMapping("Is13Period")]
        public bool Is13Period
        {
            get
            {
                return this.BusinessObject.Is13Period;
            }
            set
            {
                // Same rule as DateOccurred: the business flag is written only when the value
                // differs.
                if (this.BusinessObject.Is13Period != value)
                {
                    this.BusinessObject.Is13Period = value;
                }
            }
        }

        /// <summary>
        ///     Gets the date this journal was posted.
        /// </summary>
        public DateTime? DatePosted
        {
            get
            {
                return this.BusinessObject.DatePosted;
            }
        }

        /// <summary>
        ///     Gets whether this journal has been posted to the accounts.
        /// </summary>
        public bool IsPostedToAccounts
        {
            get
            {
                return this.BusinessObject.IsPostedToAccounts;
            }
        }

        /// <summary>
        ///     Gets the business event associated with this journal.
        /// </summary>
        public UIBusinessEvent BusinessEvent
        {
            get
            {
                // The event is looked up once and then cached. If the built object is not a
                // UIBusinessEvent, the "as" cast yields null and the lookup runs again on the next
                // read.
                if (this._businessEvent == null)
                {
                    // Context must implement IServiceCreator; otherwise this cast throws
                    // InvalidCastException.
                    var _service = ((IServiceCreator)this.Context).CreateService<CoreServices.Accounting.IJournalService>(false);
                    CoreEntities.IBusinessEventBase item = _service.GetBusinessEvent(this.BusinessObject);

                    this._businessEvent = this.BuildUIObject(item) as UIBusinessEvent;
                }

                return this._businessEvent;
            }
        }

        /// <summary>
        ///     Gets or sets the supplementary description of the journal.
        /// </summary>
        public String Description
        {
            get { return this.BusinessObject.Description; }
            set { this.BusinessObject.Description = value; }
        }


        /// <summary>
        ///     Gets the event identifier.
        /// </summary>
        public String EventIdentifier
        {
            get { return this.BusinessObject.EventIdentifier; }
        }

        /// <summary>
        ///     Gets the group ID this journal belongs to.
        /// </summary>
        public Int32? GroupId
        {
            get { return this.BusinessObject.GroupId; }
        }

        /// <summary>
        ///     Gets the journal lines contained by this journal.
        /// </summary>
        public UIJournalTransactionLineList JournalLines
        {
            get { return this.BuildUIObject<CoreEntities.IJournalLine, UIJournalTransactionLineList>(this.BusinessObject.JournalLines); }
        }

        /// <summary>
        ///     Gets the currency balance amount of this journal.
        /// </summary>
        public VALNEVIK.Huxley.UI.API.Base.IUIAmount Balance
        {
            get
            {
                return this.BuildUIObject<VALNEVIK.Huxley.API.Core.IAmount, UIAmount>(this.BusinessObject.Balance);
            }
        }

        public decimal RunningBalance
        {
            get
            {
                // InjectParentList must be called before this is read, or _parentList is null and
                // the read throws. The value is recomputed on every read. For example, a previous
                // balance of 100 and a Diff of -25 give 75.
                this._runningBalance = this._parentList.GetPreviousBalance(this);
                this._runningBalance += this.Diff;
                return this._runningBalance;
            }
        }

        /// <summary>
        /// Gets or sets the with drawal amount.
        /// </summary>
        /// <value>
        /// The with drawal amount.
        /// </value>
        public string WithdrawalAmount
        {
            // A caller-supplied display string; it is not computed from the journal lines.
            get
            {
                return this._withdrawalAmount;
            }

            set
            {
                this._withdrawalAmount = value;
            }
        }

        /// <summary>
        /// Gets or sets the deposit amount.
        /// </summary>
        /// <value>
        /// The deposit amount.
        /// </value>
        public string DepositAmount
        {
            get
            {
                return this._depositAmount;
            }

            set
            {
                this._depositAmount = value;
            }
        }

        /// <summary>
        /// Gets or sets the diff.
        /// </summary>
        /// <value>
        /// The diff.
        /// </value>
        public decimal Diff
        {
            get
            {
                return this._diff;
            }

            set
            {
                this._diff = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the account.
        /// </summary>
        /// <value>
        /// The name of the account.
        /// </value>
        public string AccountText
        {
            get
            {
                return this._accountText;
            }

            set
            {
                this._accountText = value;
            }
        }

        /// <summary>
        /// Gets or sets the balance as at transaction.
        /// </summary>
        /// <value>
        /// The balance as at transaction.
        /// </value>
        public decimal BalanceAsAtTransaction
        {
            get
            {
                return this._balanceAsTransaction;
            }

            set
            {
                this._balanceAsTransaction = value;
            }
        }

        /// <summary>
        /// Gets or sets the payment method text.
        /// </summary>
        /// <value>
        /// The payment method text.
        /// </value>
        public string PaymentMethodText
        {
            get
            {
                // Returns the caller-set text kept in _payeeText.
                return this._payeeText;
            }

            set
            {
                this._payeeText = value;
            }
        }

        public string Source 
        { get; set; }


        public string EventId
        {
            get;set ;
        }

        /// <summary>
        /// Sets the list that RunningBalance asks for the previous balance. Without it,
        /// RunningBalance fails.
        /// </summary>
        public void InjectParentList(UIJournalTransactionList parent)
        {
            this._parentList = parent;
        }
    }
}
