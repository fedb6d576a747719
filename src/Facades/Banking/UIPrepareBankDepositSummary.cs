namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.Lines;
    using VALNEVIK.Huxley.API.Services.Core;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.API.Services.Entities.Common;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Model.Facades.Events;
    using System;

    /// <summary>
    /// One row in the bank deposit preparation list; each row carries the deposit line to add when
    /// the deposit is confirmed.
    /// </summary>
    public class UIPrepareBankDepositSummary : UIObject<IPrepareBankDepositSummary>
    {
        public UIPrepareBankDepositSummary(IPrepareBankDepositSummary businessObject)
            : base(businessObject)
        {
            // The deposit line is wrapped up front from the summary's NewDepositLine, so it is in
            // place before any row is ticked.
            this.LinkedCashReceiptLine = this.BuildUIObject<ICashReceiptEventBankDepositLine, UICashReceiptEventBankDepositLine>(businessObject.NewDepositLine);
        }

        /// <summary>
        /// Gets the Id associated with the Event.
        /// </summary>
        public string EventId
        {
            get
            {
                return this.BusinessObject.EventIdentifier;
            }
        }

        /// <summary>
        /// Gets the date the transaction occurred.
        /// </summary>
        public DateTime TransactionDate
        {
            // Same value as DateOccurred, exposed under a second name.
            get
            {
                return this.DateOccurred;
            }
        }

        /// <summary>
        /// Gets the date of the Event.
        /// </summary>
        public DateTime DateOccurred
        {
            get
            {
                return this.BusinessObject.Date;
            }
        }

        /// <summary>
        /// Gets the memo typed for this Event.
        /// </summary>
        public string Memo
        {
            get
            {
                return this.BusinessObject.Memo;
            }
        }

        /// <summary>
        /// Gets the amount for the Event.
        /// </summary>
        public IUIAmount Amount
        {
            get
            {
                return new UISummaryAmount(this.Context, null, null, this.BusinessObject.Amount);
            }
        }

        /// <summary>
        /// Gets the PaymentMethod typed for the Receipt.
        /// </summary>
        public string PaymentMethodText
        {
            get
            {
                return this.BusinessObject.PaymentMethod;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the underlying 'Checked' property is <b>true</b> or <b>false</b>.
        /// </summary>
        public bool DepositCheckState
        {
            get
            {
                return this.BusinessObject.Checked;
            }

            // Writes straight through to the business object's Checked flag, so the row's tick and
            // the underlying summary always agree.
            set
            {
                this.BusinessObject.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets the UI object wrapping a line that needs to be added to the Deposit slip when
        /// it's confirmed.
        /// </summary>
        public UICashReceiptEventBankDepositLine LinkedCashReceiptLine { get; set; }
    }
}
